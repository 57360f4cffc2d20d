/*
 * Single-line text edit with an optional prompt that shows while the box is empty. In
 * DrarorelRunTime mode it also uses the shared default style controller, and its tab stop follows
 * ReadOnly.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 单行文本输入框
    /// </summary>
    public class DXTextEdit : DevExpress.XtraEditors.TextEdit
    {
        private Boolean mDXIsAutoBinding;
        /// <summary>
        /// Kept in step with Properties.NullValuePrompt by the PromptString setter.
        /// </summary>
        private String mPromptString = String.Empty;

        /// <summary>
        /// 输入框提示字符
        /// </summary>
        public String PromptString
        {
            get { return mPromptString; }
            set
            {
                mPromptString = value;
                // A non-empty prompt also shows for empty-string values, not only for null. A null
                // or empty value clears the prompt and turns that off. For example, setting
                // PromptString to "name" shows "name" whenever the box is empty.
                if (!string.IsNullOrEmpty(value))
                {
                    Properties.NullValuePrompt = mPromptString;
                    Properties.NullValuePromptShowForEmptyValue = true;
                }
                else
                {
                    Properties.NullValuePrompt = string.Empty;
                    Properties.NullValuePromptShowForEmptyValue = false;
                }
            }
        }

        /// <summary>
        /// 是否自动绑定
        /// </summary>
        public Boolean DXIsAutoBinding
        {
            get { return mDXIsAutoBinding; }
            set { mDXIsAutoBinding = value; }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DXTextEdit()
        {
            InitializeComponent();
            // The shared style controller and the ReadOnly-driven tab stop apply only when
            // DXUIStyle.DrarorelRunTime is true.
            if (DXUIStyle.DrarorelRunTime)
            {
                this.StyleController = DXHelper.DefaultStyleControler;
                if (!String.IsNullOrEmpty(mPromptString))
                {
                    Properties.NullValuePrompt = mPromptString;
                    Properties.NullValuePromptShowForEmptyValue = true;
                }

                PropertiesChanged += new EventHandler(DXTextEdit_PropertiesChanged);
            }
        }

        private void DXTextEdit_PropertiesChanged(object sender, EventArgs e)
        {
            // Read-only edits are skipped by Tab and become tab stops again when ReadOnly is
            // cleared. This runs on every PropertiesChanged, so it replaces any TabStop value set
            // directly before then.
            TabStop = !Properties.ReadOnly;
        }

        /// <summary>
        /// components is disposed only on an explicit Dispose call.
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
        }
    }
}
