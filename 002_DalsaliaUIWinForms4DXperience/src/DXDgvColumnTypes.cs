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
    }
}
