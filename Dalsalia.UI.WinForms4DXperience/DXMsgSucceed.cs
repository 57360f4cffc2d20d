/*
 * Shows a modal success notice whose message lines are painted directly on the form, with one
 * close button centred under them. The constructor splits the text into lines, grows the height
 * for each line and sets the width from the widest line. OnPaint then draws from the same array,
 * so sizing and drawing must use the same split.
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
    /// 消息确认操作成功消息提示窗体
    /// </summary>
    public class DXMsgSucceed : DXMsg
    {
        private string[] mTexts;
        private DXButton butText;

        private System.ComponentModel.IContainer components = null;

        internal DXMsgSucceed(string text)
        {
            InitializeComponent();
            this.Text = "操作成功";

            // Null or empty text is replaced by a default prompt, so mTexts is always set and at
            // least one line is drawn.
            if (string.IsNullOrEmpty(text))
            {
                text = "请点击“关闭”按钮，继续其他操作。";
            }

            if (!(string.IsNullOrEmpty(text)))
            {
                // Only '\n' splits lines; a '\r' from "\r\n" stays at the end of each line.
                mTexts = text.Split('\n');
            }

            if (mTexts != null)
            {
                // Height grows by Font.Height plus TextLineWeight per line; with Font.Height 12
                // and three lines that is 36 + 3 × TextLineWeight.
                this.Height += (int)(this.Font.Height * mTexts.Length + mTexts.Length * TextLineWeight);
            }

            // Width must be set before the button is centred against it.
            this.Width = TextLeftMargin + MaxWidthOfString(mTexts);

            // butText is anchored to the bottom, so the height increase above has already moved it
            // below the text; only its horizontal position is set here.
            this.butText.Left = (this.Width - this.butText.Width) / 2;

            this.butText.Select();
            this.butText.Focus();
        }

        /// <summary>
        /// 消息确认操作成功消息提示
        /// </summary>
        public static void Show()
        {
            // The constructor swaps string.Empty for the default prompt, so this overload shows
            // that prompt.
            DXMsgSucceed.Show(string.Empty);
        }


        /// <summary>
        /// 消息确认操作成功消息提示
        /// </summary>
        /// <param name="text">消息内容</param>
        public static void Show(string text)
        {
            DXMsgSucceed f = new DXMsgSucceed(text);
            f.ShowDialog();
            f.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Lines are drawn in order at TextTopMargin plus 1, 2, 3 … steps of Font.Height ×
            // TextLineWeight, all at TextLeftMargin.
            if (mTexts == null || mTexts.Length == 0) return;
            for (int i = 0; i < mTexts.Length; i++)
            {
                e.Graphics.DrawString(mTexts[i], this.Font, DXUIStyle.PreBrush4DarkDarkDark, (float)TextLeftMargin, (float)(TextTopMargin + (i + 1) * this.Font.Height * TextLineWeight));
            }
        }

        private void butText_Click(object sender, EventArgs e)
        {
            this.Close();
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
        /// butText has DialogResult Cancel and is both AcceptButton and CancelButton, so Enter, Esc
        /// and a click all end the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.butText = new DXButton();
            this.SuspendLayout();
            // 
            // butText
            // 
            this.butText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butText.Appearance.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.butText.Appearance.ForeColor = System.Drawing.Color.Black;
            this.butText.Appearance.Options.UseFont = true;
            this.butText.Appearance.Options.UseForeColor = true;
            this.butText.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butText.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butText.Location = new System.Drawing.Point(148, 46);
            this.butText.Name = "butText";
            this.butText.Size = new System.Drawing.Size(75, 23);
            this.butText.TabIndex = 8;
            this.butText.Text = "关闭";
            this.butText.Click += new System.EventHandler(this.butText_Click);
            // 
            // DXMsgSucceed
            // 
            this.AcceptButton = this.butText;
            this.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.Appearance.Options.UseForeColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butText;
            this.ClientSize = new System.Drawing.Size(393, 75);
            this.Controls.Add(this.butText);
            this.IconImage = Dalsalia.UI.WinForms4DXperience.Properties.Resources.MsgBoxIcon_Succeed;
            this.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.Name = "DXMsgSucceed";
            this.ShowIcon = false;
            this.ThemeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.Controls.SetChildIndex(this.butText, 0);
            this.ResumeLayout(false);
        }
    }
}
