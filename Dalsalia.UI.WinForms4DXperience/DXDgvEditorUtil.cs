namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// Actions offered by the editor context menu; None means no action was chosen.
    /// </summary>
    public enum DXDgvEditorCmsMenuOperations
    {
        None,
        Delete,
        DeleteAll,
    }

    /// <summary>
    /// Validation state of a list; Blank separates an empty list from a failed or passed check.
    /// </summary>
    public enum DXDolingListResults
    {
        /// <summary>
        /// 验证失败
        /// </summary>
        Faild,
        /// <summary>
        /// 符合要求
        /// </summary>
        Blank,
        /// <summary>
        /// 正在验证...
        /// </summary>
        Doing,
        /// <summary>
        /// 通过验证
        /// </summary>
        OK,
    }
}
