/*
 * Subclasses the DevExpress ButtonEdit unchanged, which gives this library its own button edit
 * type.
 */
namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 按钮编辑框基类
    /// </summary>
    public class DXButtonEdit : DevExpress.XtraEditors.ButtonEdit
    {
        public DXButtonEdit() : base()
        {
        }
    }
}
