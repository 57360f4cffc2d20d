/*
 * Contract for a form that can commit its edits and can stop an automatic close by returning false
 * from OnConfirmClose.
 */
using System.Windows.Forms;

namespace Dalsalia.UI.WinForms4DXperience
{
    public interface IDXFrmTitle
    {
        /// <summary>
        /// 执行提交操作，该操作用于结束编辑信息，又有确定关闭界面行为
        /// </summary>
        void OnCommit();
        /// <summary>
        /// 执行自动关闭时前需要进行的确认动作。如果返回TRUE，则表示允许继续关闭操作
        /// </summary>
        /// <returns></returns>
        bool OnConfirmClose();
    }
}
