using System;

namespace Dalsalia.Data.SQL {
    /// <summary>
    /// 查询条件结构
    /// </summary>
    [Serializable]
    public struct Condition
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string Name;
        /// <summary>
        /// 字段值
        /// <para>说明：如果是IN或者NOT IN操作，比如{"IN","1,2,4"}，则对于字符串类型{"IN","'sadas'','dsad'"}，则对于日期{"In","2012-1-2','2012-1-3'"}</para>
        /// <para>sqlsever的date类型的注入是丙销毁符是单引号( ' )而不是井号(#)。</para>
        /// </summary>
        public object Value;
        /// <summary>
        /// 字段类型
        /// </summary>
        public Type Type;

        /// <summary>
        /// 关系型运算符
        /// <para>=、&lt;&gt;、!=、&gt;=、&gt;、&lt;=、&lt;、!&lt;、!&gt;、between and、like、not like、in、not in</para>
        /// </summary>
        public string Operation;
    }
}
