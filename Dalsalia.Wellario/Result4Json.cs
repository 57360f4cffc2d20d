/*
 * Holds the code, msg and data reply shape serialized with Newtonsoft.Json. Every constructor
 * leaves data as a JSON object, and the parameterless one gives code 0, msg "OK" and an empty
 * object.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dalsalia.Wellario
{
    /// <summary>Json格式返回数据结果集
    /// </summary>
    [Serializable]
    public class Result4Json
    {          

        /// <summary>状态码
        /// </summary>
        public int code
        {
            get;
            set;
        }

        /// <summary>状态描述
        /// </summary>
        public string msg
        {
            get;
            set;
        }

        /// <summary>Json格式返回数据
        /// </summary>
        public JObject data
        {
            get;
            set;
        }
     

        public Result4Json()
        { 
            this.code = 0;
            this.msg = "OK";
            this.data = new JObject();
        }

        public Result4Json(int _code, string _msg, object _data)
        { 
            this.code = _code;
            this.msg = _msg;
            if (_data != null)
            {
                // JObject.FromObject needs _data to serialize to a JSON object; an array or a
                // plain value makes it throw.
                this.data = JObject.FromObject(_data);
            }           
            else
            {
                this.data = new JObject();
            }
        }

        public Result4Json(int _code, string _msg)
        {
            this.code = _code;
            this.msg = _msg;
            this.data = new JObject();
        }
    }
}
