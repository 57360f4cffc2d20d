/*
 * A DevExpress combo box whose runtime setup, applied only under DXUIStyle.DrarorelRunTime, uses
 * the shared style controller, hides the text editor and forwards selection changes as
 * OnSelectedItemChanged. Items come in through AddItems or Properties.Items. Values written
 * through SelectedData set a flag that keeps the event from firing, so those programmatic changes
 * do not reach subscribers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Dalsalia.UI.WinForms4DXperience {
    /// <summary>
    /// 下拉列表选择框的应用类
    /// </summary>
    [DefaultProperty("IsAllowTextEdit")]
    [DefaultEvent("OnSelectedItemChanged")]
    public class DXComboBoxEdit : ComboBoxEdit {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// True only while the SelectedData setter writes EditValue; the SelectedIndexChanged
        /// handler checks it to stay silent during that write.
        /// </summary>
        private bool mIsSystemIniting = false;
        private bool mDXIsAutoBinding = false;

        public bool DXIsAutoBinding {
            get { return mDXIsAutoBinding; }
            set { mDXIsAutoBinding = value; }
        }

        /// <summary>
        /// 当控件下拉列表框选项改变时出发事件
        /// </summary>
        public event EventHandler OnSelectedItemChanged;

        /// <summary>
        /// 当前选中的数据
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected object SelectedData {
            get {
                if(this.DesignMode == true) {
                    return null;
                }
                return this.EditValue;
            }
            set {
                if(this.DesignMode == true) {
                    return;
                }
                // The flag is reset in finally, so a failed assignment, whose exception is
                // swallowed, cannot leave the event suppressed for good.
                try {
                    this.mIsSystemIniting = true;
                    this.EditValue = value;
                }
                catch(System.Exception) {
                }
                finally {
                    this.mIsSystemIniting = false;
                }
            }
        }

        /// <summary>
        /// 当前项的显示文本
        /// </summary>
        public string SelectedText {
            get {
                // Outside the runtime style the text is reported as empty.
                if(DXUIStyle.DrarorelRunTime == false) {
                    return string.Empty;
                }
                return this.Text;
            }
        }

        protected void AddItems(System.Collections.ArrayList items) {
            foreach(object item in items) {
                this.Properties.Items.Add(item);
            }
        }

        public void ClearItems() {
            this.Properties.Items.Clear();
        }

        public DXComboBoxEdit() {
            this.InitializeComponent();
            if(DXUIStyle.DrarorelRunTime == true) {
                this.StyleController = DXHelper.DefaultStyleControler;

                // With the text editor hidden, the user can only pick from the list and cannot
                // type free text.
                this.Properties.TextEditStyle = TextEditStyles.HideTextEditor;

                this.SelectedIndexChanged += new System.EventHandler(this.DXComboBoxEdit_SelectedIndexChanged);
                this.PropertiesChanged += DXComboBoxEdit_PropertiesChanged;
            }
        }

        /// <summary>
        /// A read-only combo box leaves the tab order and returns to it once ReadOnly is cleared.
        /// </summary>
        void DXComboBoxEdit_PropertiesChanged(object sender, EventArgs e) {
            this.TabStop = !this.Properties.ReadOnly;
        }

        /// <summary>
        /// Forwards the original sender and arguments, so subscribers see the editor itself and the
        /// base event data.
        /// </summary>
        private void DXComboBoxEdit_SelectedIndexChanged(object sender, System.EventArgs e) {
            if(this.mIsSystemIniting == false) {
                if(this.OnSelectedItemChanged != null) {
                    this.OnSelectedItemChanged(sender, e);
                }
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region DevExpress代码自动生成组
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // DXComboBoxEdit
            // 
            this.Name = "DXComboBoxEdit";
            this.Size = new System.Drawing.Size(100, 21);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
