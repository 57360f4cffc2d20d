using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Dalsalia.Data.SQL
{
    /// <summary>
    /// SqlInsert模板命令和参数数据绑定
    /// </summary>
    [Serializable]
    public class SQLInsertCondition
    {
        /// <summary>
        /// 生成SQL的Insert(插入)操作模板字符串。
        /// </summary>
        /// <returns></returns>
        public string SqlInsertTemplat { get; set; }
        /// <summary>
        /// 创建一个模板参数组。
        /// </summary> 
        /// <returns></returns>
        public SqlParameter[] List { get; set; }
    }

}
