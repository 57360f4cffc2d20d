/*
 * Shows a modal choice dialog with a bold title line and up to three full-width option buttons
 * stacked one below another, and turns the pressed button into 1, 2 or 3. The static Show methods
 * build the form, run it with ShowDialog, dispose it and map its DialogResult. The constructor
 * fills in the texts, picks the focused button and drops the third row when its text is empty.
 * Each click handler only sets the DialogResult that Show later reads, so the handlers and the
 * switch in Show must stay in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using Dalsalia.UI.WinForms4DXperience.Properties;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 选项选择窗体，可标记是否接下来的操作。
    /// </summary>
    public class DXMsgOptions : DXMsg
    {
        /// <summary>
        /// Option 1 returns 1 (DialogResult.OK), option 2 returns 2 (No) and option 3 returns 3
        /// (Yes); Show relies on these three distinct results.
        /// </summary>
        private DXButton button1;
        private DXButton button2;
        private DXButton button3;

        /// <summary>
        /// Holds the caller's title above the buttons; the constructor always overwrites the
        /// designer text.
        /// </summary>
        private Label labTitle;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="option1Text">选项1</param>
        /// <param name="option2Text">选项2</param>
        /// <param name="option3Text">选项3</param>
        /// <param name="defaultOption">默认选项，用于设置光标。1:第1个选项框;2:第2个选项;0:第3个选项。</param>
        public DXMsgOptions(string title, string option1Text, string option2Text, string option3Text, int defaultOption)
        {
            InitializeComponent();
            this.Text = "接下来";

            this.labTitle.Text = title;

            // The leading & makes the digit after it the button's access key, so Alt+1, Alt+2 and
            // Alt+3 pick an option.
            this.button1.Text = string.Format("&1、{0}", option1Text);
            this.button2.Text = string.Format("&2、{0}", option2Text);
            this.button3.Text = string.Format("&3、{0}", option3Text);

            // Any value other than 1 or 2, including 0, puts the initial focus on the third
            // button.
            if (defaultOption == 1)
            {
                // Select makes the button the form's active control, which is what gives it focus
                // once the dialog opens; Focus alone does nothing for a control that is not yet
                // shown.
                button1.Select();
                button1.Focus();
            }
            else if (defaultOption == 2)
            {
                button2.Select();
                button2.Focus();
            }
            else
            {
                button3.Select();
                button3.Focus();
            }

            // A null or empty third option hides its button and shrinks the form by 35 px, close
            // to one button row (rows start 37 px apart).
            if ((string.IsNullOrEmpty(option3Text)))
            {
                this.button3.Enabled = false;
                this.button3.Visible = false;
                this.Height -= 35;
            }
            
        }

        /// <summary>
        /// 显示下一步操作选择确认（无“下一步”标签）
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="option1Text">选项1</param>
        /// <param name="option2Text">选项2</param>
        /// <param name="defaultOption">默认选项，用于设置光标。1:第1个选项框;2:第2个选项;0:第3个选项。</param>
        /// <returns></returns>
        public static int Show(string title, string option1Text, string option2Text, int defaultOption)
        {
            // Passing an empty third option always gives the two-button layout.
            return DXMsgOptions.Show(title, option1Text, option2Text, "", defaultOption);
        }

        /// <summary>
        /// 显示下一步操作选择确认（无“下一步”标签）
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="option1Text">选项1</param>
        /// <param name="option2Text">选项2</param>
        /// <param name="option3Text">选项3</param>
        /// <param name="defaultOption">默认选项，用于设置光标。1:第1个选项框;2:第2个选项;0:第3个选项。</param>
        /// <returns></returns>
        public static int Show(string title, string option1Text, string option2Text, string option3Text, int defaultOption)
        {
            DXMsgOptions f = new DXMsgOptions(title, option1Text, option2Text, option3Text, defaultOption);
            DialogResult result = f.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is released here,
            // after its DialogResult has been copied into result.
            f.Dispose();
            // Closing the dialog any way other than the three buttons returns defaultOption
            // unchanged, so a default of 0 returns 0, not 3.
            switch (result)
            {
                case DialogResult.OK:
                    return 1;
                case DialogResult.No:
                    return 2;
                case DialogResult.Yes:
                    return 3;
                default:
                    return defaultOption;
            }
        }

        /// <summary>
        /// Each handler sets the result that Show maps back to its option number; setting
        /// DialogResult already ends the modal loop, and Close then shuts the form.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        /// <summary>
        /// Releases the designer container when one was created, then lets DXMsg release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the buttons out at x 62, 357 px wide and 37 px apart (y 33, 70, 107), with
        /// left-aligned text, so the third row sits 37 px below the second; tab indexes 9 to 11
        /// keep the keyboard order the same as the option order.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new DXButton();
            this.button2 = new DXButton();
            this.button3 = new DXButton();
            this.labTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Appearance.Options.UseTextOptions = true;
            this.button1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.button1.Location = new System.Drawing.Point(62, 33);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(357, 27);
            this.button1.TabIndex = 9;
            this.button1.Text = "button1";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Appearance.Options.UseTextOptions = true;
            this.button2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.button2.Location = new System.Drawing.Point(62, 70);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(357, 27);
            this.button2.TabIndex = 10;
            this.button2.Text = "button2";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Appearance.Options.UseTextOptions = true;
            this.button3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.button3.Location = new System.Drawing.Point(62, 107);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(357, 27);
            this.button3.TabIndex = 11;
            this.button3.Text = "button3";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(153)))));
            this.labTitle.Location = new System.Drawing.Point(56, 12);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(96, 12);
            this.labTitle.TabIndex = 8;
            this.labTitle.Text = "下一步操作标题";
            // 
            // DXMsgOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 141);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.labTitle);
            this.IconImage = Imgs.MsgBoxIcon_Information;
            this.Name = "DXMsgOptions";
            this.ThemeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(153)))));
            this.Controls.SetChildIndex(this.labTitle, 0);
            this.Controls.SetChildIndex(this.button1, 0);
            this.Controls.SetChildIndex(this.button2, 0);
            this.Controls.SetChildIndex(this.button3, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
