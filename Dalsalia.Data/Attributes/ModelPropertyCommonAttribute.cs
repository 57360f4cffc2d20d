using System;

namespace Dalsalia.Data.Attributes {
    /// <summary>
    /// Model属性上的特性，用于配置各类基本属性
    /// <para>可以叠加多个相同或不同的配置。</para>
    /// 属性使用表：
    /// [P1] ChinaName=""
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ModelPropertyCommonAttribute: Attribute {

        #region 字段
        /// <summary>
        /// 属性的中文名称
        /// </summary>
        private string mChinaName = string.Empty;
        #endregion

        #region 公开属性
        /// <summary>
        /// 中文名称
        /// </summary>
        public string ChinaName {
            get { return mChinaName; }
            set { mChinaName = value; }
        }


        #endregion

    }
}
