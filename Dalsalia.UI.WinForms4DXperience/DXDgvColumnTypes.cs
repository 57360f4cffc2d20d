namespace Dalsalia.UI.WinForms4DXperience
{
    public enum DXDgvViewerStyle
    {
        /// <summary>
        /// 不分词组
        /// </summary>
        Grid,
        /// <summary>
        /// 分词组
        /// </summary>
        BandedGrid,
        /// <summary>
        /// 默认（未指定）
        /// </summary>
        Default,
    }

    /// <summary>
    /// Which display change a grid format condition applies: text colour, background colour or bold
    /// font.
    /// </summary>
    public enum DXDgvViewerFormatConditionUserFor
    {
        ForeColor,
        BackColor,
        StrongFont,
        /// <summary>
        /// 当下拉文本包含于条件时
        /// </summary>
        WhenTheComboxTextIsIN,
    }
}
