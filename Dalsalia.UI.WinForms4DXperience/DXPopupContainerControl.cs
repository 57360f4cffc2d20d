/*
 * Connects a DevExpress popup-container edit to a custom popup panel so that keystrokes in the
 * edit box drive the panel's content. DXPopupContainerEdit handles key-up events, opens the popup
 * and reports the old and new text to its DXPopupContainerControl. That control passes the call on
 * to the DXPopupContainerPanel held as its first child. Three public flags on the popup control
 * decide whether other keys count as input, whether the popup opens and whether focus returns to
 * the edit. RepositoryItemDXPopupContainerEdit registers the edit type in the DevExpress editor
 * registry.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// DX弹出显示容器控件（和panel绑定）
    /// </summary>
    public class DXPopupContainerControl : PopupContainerControl
    {
        /// <summary>
        /// Cached on the first successful cast of Controls[0]. It stays null, and the lookup is
        /// retried on each call, while the first child is not a DXPopupContainerPanel.
        /// </summary>
        private DXPopupContainerPanel panel;
        /// <summary>
        /// 当输入其他字母时是否验证内容
        /// </summary>
        public bool mIsValidateTextWhenInPutOtherKey = true;

        /// <summary>
        /// 当输入其他字母时是否自动将焦点设置到文本框
        /// </summary>
        public bool mIsFocusOnInPutOtherKeyed = true;

        /// <summary>
        /// 输入其他键时自动显示Popup
        /// </summary>
        public bool mIsShowPopupWhenInPutOtherKey = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isValidateTextWhenInPutOtherKey">当输入其他字母时是否验证内容</param>
        /// <param name="isFocusOnInPutOtherKeyed">当输入其他字母时是否自动将焦点设置到文本框</param>
        /// <param name="isShowPopupWhenInPutOtherKey">当输入其他字母时是否显示Popup窗体</param>
        public DXPopupContainerControl(bool isValidateTextWhenInPutOtherKey, bool isFocusOnInPutOtherKeyed, bool isShowPopupWhenInPutOtherKey)
        {
            // Each flag is read by DXPopupContainerEdit.OnKeyUp. The true initializers are
            // overwritten here, so callers choose all three.
            mIsValidateTextWhenInPutOtherKey = isValidateTextWhenInPutOtherKey;
            mIsFocusOnInPutOtherKeyed = isFocusOnInPutOtherKeyed;
            mIsShowPopupWhenInPutOtherKey = isShowPopupWhenInPutOtherKey;
        }

        /// <summary>
        /// 当用户控件编辑器输入内容改变时调用的方法。
        /// </summary>
        /// <param name="textPre">改变之前的文本</param>
        /// <param name="textCurrent">改变后显示的文本</param>
        public void OnUseInputTextChanged(string textPre, string textCurrent)
        {
            // With no child controls there is no panel to notify, so the text change is dropped.
            if (Controls.Count == 0)
            {
                return;
            }

            if (panel == null)
            {
                // The popup content must be the first child. If it is some other control, the cast
                // yields null and nothing is forwarded.
                panel = Controls[0] as DXPopupContainerPanel;
            }

            if (panel != null)
            {
                panel.OnUseInputTextChanged(textPre, textCurrent);
            }
        }

        /// <summary>
        /// 系统获取焦点时调用
        /// </summary>
        public void OnFocusUserControl()
        {
            if (panel == null && Controls.Count > 0)
            {
                panel = Controls[0] as DXPopupContainerPanel;
            }

            if (panel != null)
            {
                panel.OnFocusUserControl();
            }
        }
    }

    /// <summary>
    /// RepositoryItemDXPopupContainerEdit Base
    /// </summary>
    [UserRepositoryItem("Register")]
    public class RepositoryItemDXPopupContainerEdit : RepositoryItemPopupContainerEdit
    {
        /// <summary>
        /// 静态构造函数
        /// </summary>
        static RepositoryItemDXPopupContainerEdit()
        {
            // Runs once, before the first instance is created or a static member is used, so the
            // editor entry is in the registry by then.
            RepositoryItemDXPopupContainerEdit.Register();
        }

        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public RepositoryItemDXPopupContainerEdit() : base()
        {
        }

        /// <summary>
        /// Gets the name of the editor registered in the EditorsRepository.
        /// </summary>
        public override string EditorTypeName
        {
            // Must match the name string passed to EditorClassInfo in Register, which ties this
            // repository item to DXPopupContainerEdit in the registry.
            get { return "RepositoryItemDXPopupContainerEdit"; }
        }


        /// <summary>
        /// 注册编辑器
        /// </summary>
        public static void Register()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("RepositoryItemDXPopupContainerEdit", typeof(DXPopupContainerEdit), typeof(RepositoryItemDXPopupContainerEdit), typeof(DevExpress.XtraEditors.ViewInfo.PopupContainerEditViewInfo), new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true, null, typeof(DevExpress.Accessibility.PopupEditAccessible)));
        }
    }

    /// <summary>
    /// DX弹出显示容器编辑框
    /// </summary>
    public class DXPopupContainerEdit : PopupContainerEdit
    {
        /// <summary>
        /// Text last reported to the popup. It starts null, so the first notification passes null
        /// as the previous text.
        /// </summary>
        private string mTextCash;
        /// <summary>
        /// Resolved lazily from Properties.PopupControl on Enter or on a qualifying key. It stays
        /// null if the popup control is not a DXPopupContainerControl.
        /// </summary>
        private DXPopupContainerControl popupControl;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DXPopupContainerEdit()
            : base()
        {
            // The popup close button and resizing are turned off only when
            // DXUIStyle.DrarorelRunTime is true.
            if (DXUIStyle.DrarorelRunTime)
            {
                Properties.ShowPopupCloseButton = false;
                Properties.PopupSizeable = false;
            }
        }
        
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // Key handling applies only in the Standard text edit style. In other TextEditStyles
            // only the base behavior runs.
            if (Properties.TextEditStyle == DevExpress.XtraEditors.Controls.TextEditStyles.Standard)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    this.ClosePopup();
                    return;
                }

                if (e.KeyCode == Keys.Return)
                {
                    if (Text.Length == 0)
                    {
                        return;
                    }

                    if (popupControl == null)
                    {
                        popupControl = Properties.PopupControl as DXPopupContainerControl;
                    }

                    if (!this.IsPopupOpen)
                    {
                        ShowPopup();
                    }

                    if (popupControl != null)
                    {
                        // Enter reports the text even when it has not changed since the last
                        // report, unlike the typing branch below.
                        popupControl.OnUseInputTextChanged(mTextCash, this.Text);
                        mTextCash = this.Text;
                    }
                }
                else
                {
                    // Qualifying keys are digits (48-57), numeric keypad digits (96-105), letters
                    // A-Z (65-90), space once the text has non-blank content, Backspace (8) and
                    // Delete (46). If the cached popup control has
                    // mIsValidateTextWhenInPutOtherKey set to false, every key qualifies. Before
                    // popupControl is cached, that last clause is false.
                    if (((e.KeyValue >= 48) && (e.KeyValue <= 57)) || ((e.KeyValue >= 96) && (e.KeyValue <= 105)) || ((e.KeyValue >= 65) && (e.KeyValue <= 90)) || ((this.Text.Trim().Length > 0) && (e.KeyValue == 32)) || (e.KeyValue == 8) || (e.KeyValue == 46) || (!(popupControl == null) && !popupControl.mIsValidateTextWhenInPutOtherKey))
                    {
                        // Only non-empty text that differs from the last report is forwarded. For
                        // example, typing a then b reports (null, "a") and then ("a", "ab"). A
                        // Backspace that empties the box reports nothing and leaves mTextCash
                        // unchanged.
                        if (!(string.IsNullOrEmpty(Text)) && (mTextCash != Text))
                        {
                            if (popupControl == null)
                            {
                                popupControl = Properties.PopupControl as DXPopupContainerControl;
                            }

                            if (!this.IsPopupOpen && (popupControl == null || popupControl.mIsShowPopupWhenInPutOtherKey))
                            {
                                ShowPopup();
                            }

                            if (popupControl != null)
                            {
                                popupControl.OnUseInputTextChanged(mTextCash, this.Text);
                                mTextCash = this.Text;
                                if (popupControl == null || popupControl.mIsFocusOnInPutOtherKeyed)
                                {
                                    this.Focus();
                                }
                            }
                            // A handled text change ends processing, so the Down-arrow check below
                            // is skipped for this key.
                            return;
                        }
                    }

                    // Down arrow moves focus into the open popup and lets the panel react through
                    // OnFocusUserControl. It does nothing until popupControl has been cached by an
                    // earlier Enter or qualifying key.
                    if (e.KeyCode == Keys.Down && IsPopupOpen && popupControl != null)
                    {
                        popupControl.Select();
                        popupControl.Focus();
                        popupControl.OnFocusUserControl();
                    }
                }
            }
        }
    }
}
