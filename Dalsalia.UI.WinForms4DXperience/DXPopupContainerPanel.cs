/*
 * Base user control for popup content hosted by DXPopupContainerControl. It reaches the owning
 * edit through ParentDXPopupContainerControl to set the edit value or close the popup. It also
 * exposes virtual hooks for subclasses; their defaults do nothing, return false or pass the value
 * through. OnUseInputTextChanged and OnFocusUserControl are the hooks to which the popup control
 * forwards typing and Down-arrow focus.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// DX弹出显示自定义控件容器
    /// </summary>
    public class DXPopupContainerPanel : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Set through the internal property. Until it is set, CloseUpPopup and SetEditValue do
        /// nothing.
        /// </summary>
        private DXPopupContainerControl mParentDXPopupContainerControl;

        internal DXPopupContainerControl ParentDXPopupContainerControl
        {
            get { return mParentDXPopupContainerControl; }
            set { mParentDXPopupContainerControl = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DXPopupContainerPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 关闭弹出窗体
        /// </summary>
        public void CloseUpPopup()
        {
            // Also does nothing while OwnerEdit is null. The cast requires the owning edit to be a
            // PopupContainerEdit.
            if (mParentDXPopupContainerControl != null && mParentDXPopupContainerControl.OwnerEdit != null)
            {
                ((PopupContainerEdit)mParentDXPopupContainerControl.OwnerEdit).ClosePopup();
            }
        }

        /// <summary>
        /// 设置编辑框值
        /// </summary>
        /// <param name="editValue"></param>
        public void SetEditValue(object editValue)
        {
            if (mParentDXPopupContainerControl != null && mParentDXPopupContainerControl.OwnerEdit != null)
            {
                // Assigns the value straight to the owning edit, without passing it through
                // QueryResultValue.
                mParentDXPopupContainerControl.OwnerEdit.EditValue = editValue;
            }
        }

        /// <summary>
        /// 当查询编辑框显示值时
        /// </summary>
        /// <param name="editValue">编辑框输值</param>
        /// <returns></returns>
        public virtual string QueryDisplayText(object editValue)
        {
            // Null becomes an empty string; any other value shows its ToString result.
            return editValue == null ? string.Empty : editValue.ToString();
        }

        /// <summary>
        /// 当查询是否弹出窗体时
        /// </summary>
        /// <param name="editValue">编辑框输值</param>
        /// <returns></returns>
        public virtual bool QueryPopUp(object editValue, DevExpress.XtraEditors.Controls.TextEditStyles textEditStyle)
        {
            // By default the popup is never requested. Subclasses can decide from the value and
            // the edit's text style.
            return false;
        } 

        /// <summary>
        /// 当查询编辑框返回值时
        /// </summary>
        /// <param name="editValue">编辑框输值</param>
        /// <returns></returns>
        public virtual object QueryResultValue(object editValue)
        {
           // By default the value comes back unchanged.
           return editValue; 
        }

        /// <summary>
        /// 当查询是否关闭弹出窗体时
        /// </summary>
        /// <param name="editValue">编辑框输值</param>
        /// <returns></returns>
        public virtual bool QueryCloseUp(object editValue)
        {
            // By default closing is never requested.
            return false;
        }

        /// <summary>
        /// 当用户控件编辑器输入内容改变时调用的方法。
        /// </summary>
        /// <param name="textPre">改变之前的文本</param>
        /// <param name="textCurrent">改变后显示的文本</param>
        public virtual void OnUseInputTextChanged(string textPre, string textCurrent)
        {
        }

        /// <summary>
        /// 系统获取焦点时调用
        /// </summary>
        public virtual void OnFocusUserControl()
        {
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// components is disposed only on an explicit Dispose call, before the base control's
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
