/*
 * Modal yes/no confirmation dialog. Show builds the form from the text, sizes it to the lines, and
 * returns true only when the form closes with DialogResult OK. The text is split on newline
 * characters, and OnPaint draws each line below the theme bar, to the right of the icon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 操作确认消息提示窗体
    /// </summary>
    public class DXMsgConfirm : DXMsg
    {
        private string[] mTexts;
        private DXButton butOK;
        private DXButton butCancel;

        internal DXMsgConfirm(string text)
        {
            InitializeComponent();
            this.Text = "请确认";

            // Splitting only on '\n' leaves any '\r' from CRLF text at the end of a line.
            mTexts = (text ?? string.Empty).Split('\n');
            // Grows the height by the font height plus 1.2 px for each line; for example, 2 lines
            // at font height 14 add 28 + 2.4, which truncates to 30.
            this.Height += (int)(this.Font.Height * mTexts.Length + mTexts.Length * TextLineWeight);
            // Width only grows: it stays at the designed size unless the text needs more.
            this.Width = Math.Max(this.Width, TextLeftMargin + MaxWidthOfString(mTexts));

            // 默认焦点在“取消”上，误按回车不会确认
            this.butCancel.Select();
            this.butCancel.Focus();
        }

        /// <summary>
        /// 显示确认提示
        /// </summary>
        /// <param name="text">提示内容</param>
        /// <returns>用户点击“确定”返回true，其他方式关闭返回false</returns>
        public static bool Show(string text)
        {
            using (DXMsgConfirm f = new DXMsgConfirm(text))
            {
                // Escape, the Cancel button or the title-bar close all give a result other than
                // OK, so Show returns false.
                return f.ShowDialog() == DialogResult.OK;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < mTexts.Length; i++)
            {
                e.Graphics.DrawString(mTexts[i], this.Font, DXUIStyle.PreBrush4DarkDarkDark, (float)TextLeftMargin, (float)(TextTopMargin + (i + 1) * this.Font.Height * TextLineWeight));
            }
        }

        private void InitializeComponent()
        {
            this.butOK = new DXButton();
            this.butCancel = new DXButton();
            this.SuspendLayout();
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.Location = new System.Drawing.Point(224, 46);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 0;
            this.butOK.Text = "确定(&Y)";
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(305, 46);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 1;
            this.butCancel.Text = "取消(&N)";
            // 
            // DXMsgConfirm
            // 
            this.AcceptButton = this.butOK;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(393, 75);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butCancel);
            this.IconImage = Imgs.MsgBoxIcon_Information;
            this.Name = "DXMsgConfirm";
            this.ThemeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(153)))));
            this.ResumeLayout(false);
        }
    }
}
