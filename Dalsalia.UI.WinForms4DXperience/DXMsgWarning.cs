/*
 * Shows a modal warning whose message lines are painted on the form above a single close button.
 * The constructor splits the text on '\n' and adds height for each line, and OnPaint draws the
 * same lines. Show runs the dialog and disposes the form once it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 消息确认阻止操作失败消息提示窗体
    /// </summary>
    public class DXMsgWarning : DXMsg
    {
        private string[] mTexts;
        private DXButton butBack;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="text">失败消息内容</param>
        public DXMsgWarning(string text)
        {
            InitializeComponent();
            this.Text = "警告终止";

            // Unlike DXMsgSucceed, null or empty text leaves mTexts null: the height is not
            // increased and OnPaint draws nothing.
            if (!string.IsNullOrEmpty(text))
            {
                mTexts = text.Split('\n');
            }

            // butBack is anchored to the bottom, so this extra height moves it down below the
            // painted lines.
            if (mTexts != null)
            {
                this.Height += (int)(this.Font.Height * mTexts.Length + mTexts.Length * TextLineWeight);
            }

            // The width is not recomputed from the text, so the button is centred in the designer
            // width.
            this.butBack.Left = (this.Width - this.butBack.Width) / 2;
            this.butBack.Select();
            this.butBack.Focus();
        }

        /// <summary>
        /// 消息确认阻止操作失败消息提示
        /// </summary>
        /// <param name="text">失败消息内容</param>
        public static void Show(string text)
        {
            // ShowDialog leaves the form undisposed after it closes, so it is disposed explicitly.
            DXMsgWarning f = new DXMsgWarning(text);
            f.ShowDialog();
            f.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mTexts == null || mTexts.Length == 0) return;
            for (int i = 0; i < mTexts.Length; i++)
            {
                // Line i is drawn at TextTopMargin + (i + 1) × Font.Height × TextLineWeight, so
                // even the first line sits one step below the top margin.
                e.Graphics.DrawString(mTexts[i], this.Font, DXUIStyle.PreBrush4DarkDarkDark, (float)TextLeftMargin, (float)(TextTopMargin + (i + 1) * this.Font.Height * TextLineWeight));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// butBack has no Click handler; its DialogResult OK closes the modal dialog, and as both
        /// AcceptButton and CancelButton it also answers Enter and Esc. The &amp;4 in its text
        /// makes Alt+4 press it.
        /// </summary>
        private void InitializeComponent()
        {
            this.butBack = new DXButton();
            this.SuspendLayout();
            // 
            // butBack
            // 
            this.butBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butBack.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butBack.Location = new System.Drawing.Point(204, 46);
            this.butBack.Name = "butBack";
            this.butBack.Size = new System.Drawing.Size(75, 23);
            this.butBack.TabIndex = 11;
            this.butBack.Text = "关闭(&4)";
            // 
            // DXMsgWarning
            // 
            this.AcceptButton = this.butBack;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butBack;
            this.ClientSize = new System.Drawing.Size(472, 75);
            this.Controls.Add(this.butBack);
            this.IconImage = Dalsalia.UI.WinForms4DXperience.Properties.Resources.MsgBoxIcon_Warning;
            this.Name = "DXMsgWarning";
            this.ThemeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(102)))), ((int)(((byte)(0)))));
            this.Controls.SetChildIndex(this.butBack, 0);
            this.ResumeLayout(false);
        }
    }
}
