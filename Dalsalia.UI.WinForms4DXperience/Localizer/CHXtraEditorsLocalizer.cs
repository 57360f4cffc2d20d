/*
 * Gives Chinese captions to the XtraMessageBox buttons and to the text editor context menu. Every
 * other StringId is passed to the base Localizer, so ids without a case here keep the library's
 * own text.
 */
using DevExpress.Utils;
using System.Web.UI;
using DevExpress.XtraEditors.Controls;
//
namespace Dalsalia.UI.WinForms4DXperience.Localizer
{
    public class CHXtraEditorsLocalizer : DevExpress.XtraEditors.Controls.Localizer
    {
		public override string GetLocalizedString(StringId id) {
			switch (id) {
				case StringId.XtraMessageBoxCancelButtonText:
					return "取消";
				case StringId.XtraMessageBoxAbortButtonText:
					return "终止";
				case StringId.XtraMessageBoxIgnoreButtonText:
					return "忽略";
				case StringId.XtraMessageBoxNoButtonText:
					return "否";
				case StringId.XtraMessageBoxOkButtonText:
					return "确定";
				case StringId.XtraMessageBoxRetryButtonText:
					return "重试";
				case StringId.XtraMessageBoxYesButtonText:
					return "是";

				// An ampersand before a letter marks the WinForms mnemonic key. The Ctrl+c and
				// Ctrl+v parts are only caption text and set no shortcut.
				case StringId.TextEditMenuCut:
					return "剪切 (&X)";
				case StringId.TextEditMenuCopy:
					return "复制 (&C) Ctrl+c";
				case StringId.TextEditMenuPaste:
					return "粘贴 (&P) Ctrl+v";
				case StringId.TextEditMenuDelete:
					return "删除 (&D)";
				case StringId.TextEditMenuSelectAll:
					return "全选";
                case StringId.TextEditMenuUndo :
                    return "撤销";
			}
			return base.GetLocalizedString(id);
		}
    }
}
