using System;

namespace Dalsalia.Data.Attributes {
    /// <summary>
    /// Model属性上的特性，特别用于数据的配置项
    /// <para>可以叠加多个相同或不同的配置。</para>
    /// 属性使用表：
    /// [D1] DataLength=
    /// [D2] IsPrimaryKey=
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ModelPropertyDataAttribute : Attribute {

        #region 字段
        /// <summary>
        /// 默认值
        /// </summary>
        private object mDefaultValue;
        /// <summary>
        /// 是否允许为空值
        /// </summary>
        private bool mIsAllowNull = true;
        /// <summary>
        /// 数据长度（对于字符串有效）
        /// </summary>
        private int mDataLength = -1;
        /// <summary>
        /// 数据表主键的标记
        /// </summary>
        private bool mIsPrimaryKey;
        /// <summary>
        /// 数据表的唯一键标记
        /// </summary>
        private bool mIsUnique;
        /// <summary>
        /// 程序是否自动触发指定约束
        /// </summary>
        private string mIsUniqueDetectExtendColumns = string.Empty;
        /// <summary>
        /// 记录重复错误日志时，错误日志中记录的异常信息
        /// </summary>
        private string mIsUniqueDetectDescriptionWhenError = string.Empty;
        /// <summary>
        /// 是否自动增长
        /// </summary>
        private bool mIsIDENTITY;
        /// <summary>
        /// 是否保存毫秒数
        /// </summary>
        private bool mIsSaveMillisecond;
        #endregion

        #region 公开属性
        /// <summary>
        /// 是否自动增长的列
        /// <para>此属性与 公开属性[IsPrimaryKey]，使用限制：当数值设置为True时，DataType必须为：int/bigint/tinyint类型。</para>
        /// </summary>
        public bool IsIDENTITY {
            get { return mIsIDENTITY; }
            set { mIsIDENTITY = value; }
        }

        /// <summary>
        /// 默认值
        /// </summary>
        public object DefaultValue {
            get { return mDefaultValue; }
            set { mDefaultValue = value; }
        }

        /// <summary>
        /// 是否允许为空值，默认值：true。
        /// </summary>
        public bool IsAllowNull {
            get { return mIsAllowNull; }
            set { mIsAllowNull = value; }
        }

        /// <summary>
        /// 数据长度（对于字符串有效），默认值：-1。
        /// <para>此属性与 公开属性[DataType]，共同约束SQL的数据类型，以及长度数值。</para>
        /// </summary>
        public int DataLength {
            get { return mDataLength; }
            set { mDataLength = value; }
        }

        /// <summary>
        /// 设置当前列是否是数据表的主键使用。
        /// </summary>
        public bool IsPrimaryKey {
            get { return mIsPrimaryKey; }
            set { mIsPrimaryKey = value; }
        }

        /// <summary>
        /// 数据表的唯一键标记
        /// 说明：1：设置时，若列值属性[参与保存]为true时，唯一键约束一定执行，之后可以通过属性[IsUniqueDetectExtendColumns]、[IsUniqueDetectDescriptionWhenError] 控制报错的扩展信息。
        ///       2：设置时，若列值属性[参与保存]为false时，唯一键约束不执行，之后通过属性[IsUniqueDetectExtendColumns]、[IsUniqueDetectDescriptionWhenError]，同样有效。
        /// </summary>
        public bool IsUnique {
            get { return mIsUnique; }
            set { mIsUnique = value; }
        }

        /// <summary>
        /// 程序是否自动触发指定约束
        /// <para>多个字段用分号进行隔开。</para>
        /// </summary>
        public string IsUniqueDetectExtendColumns {
            get { return mIsUniqueDetectExtendColumns; }
            set { mIsUniqueDetectExtendColumns = value; }
        }
        /// <summary>
        /// 记录重复错误日志时，错误日志中记录的异常信息
        /// </summary>
        public string IsUniqueDetectDescriptionWhenError {
            get { return mIsUniqueDetectDescriptionWhenError; }
            set { mIsUniqueDetectDescriptionWhenError = value; }
        }

        /// <summary>
        /// 是否保存毫秒数，默认为FALSE
        /// <para>此属性用途：1、当目标字段[DataType]类型为日期数据有效。</para>
        ///               <para>2、当目标字段[DataType]类型为字符串时，设置为True表示自动保存毫秒信息，反之不保存。</para>
        /// </summary>
        public bool IsSaveMillisecond {
            get { return mIsSaveMillisecond; }
            set { mIsSaveMillisecond = value; }
        }

        #endregion
    }
}
