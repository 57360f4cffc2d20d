using System;

namespace Dalsalia.Data.Attributes {
    /// <summary>
    /// Model上的特性，用于配置各类与数据相关的属性
    /// 属性使用表：
    /// [01] TableName=""
    /// [02] TableDescription=""
    /// [Pkg] DatabaseAppName=""
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited =false)]
    public class ModelDataAttribute: Attribute {

        #region 字段
        /// <summary>
        /// 数据表名称
        /// </summary>
        private string mTableName= string.Empty;
        /// <summary>
        /// 数据库表的描述信息
        /// </summary>
        private string mTableDescription= string.Empty;
        /// <summary>
        /// 数据库实例名称
        /// </summary>
        private string mDatabaseAppName = string.Empty;
        /// <summary>
        /// 自动分表的字段
        /// </summary>
        private string mTableSplitByFieldFullValue= string.Empty;
        /// <summary>
        /// 是否用NoLock查询
        /// </summary>
        private bool mQueryNoLock = false;
        #endregion

        #region 公开属性
        /// <summary>
        /// 数据库实例名称
        /// <para>用于标识对应的数据库实例文件中的键值。</para>
        /// </summary>
        public string DatabaseAppName {
            get { return mDatabaseAppName; }
            set { mDatabaseAppName = value; }
        }

        /// <summary>
        /// 数据库的表名称
        /// </summary>
        public string TableName {
            get { return mTableName; }
            set { mTableName = value; }
        }

        /// <summary>
        /// 数据库表的描述信息
        /// <para>此属性非必选字段，如果不设置，默认生成配置内容的人员自动生成的描述。</para>
        /// </summary>
        public string TableDescription {
            get { return mTableDescription; }
            set { mTableDescription = value; }
        }

        /// <summary>
        /// 数据表的分表方式配置项，例如：#DATE_Quarter_CreatedTime
        /// </summary>
        public string TableSplitByFieldFullValue {
            get { return mTableSplitByFieldFullValue; }
            set { mTableSplitByFieldFullValue = value; }
        }

        /// <summary>
        /// 是否用NoLock查询
        /// </summary>
        public bool QueryNoLock {
            get { return mQueryNoLock; }
            set { mQueryNoLock = value; }
        }
        #endregion
    }
}
