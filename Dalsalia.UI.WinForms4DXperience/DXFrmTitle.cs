/*
 * Dialog base with a header label and Commit and Close buttons anchored bottom-right that stay in
 * place when the form is resized. Subclasses change its behavior by overriding OnCommit and
 * OnConfirmClose. By default Commit closes the form with DialogResult OK. Close runs the
 * confirmation hook first and closes only when that returns true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 带标题栏和“确定”“关闭”按钮的窗体
    /// </summary>
    public class DXFrmTitle : DXFrm, IDXFrmTitle
    {
        private Label labHeader;
        private DXButton butCommit;
        private DXButton butClose;

        public DXFrmTitle()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 标题栏文本
        /// </summary>
        public string HeaderText
        {
            get { return this.labHeader.Text; }
            set { this.labHeader.Text = value; }
        }

        /// <summary>
        /// 显示或隐藏“确定”按钮
        /// </summary>
        public void VisibleCommit(bool visible)
        {
            this.butCommit.Visible = visible;
        }

        /// <summary>
        /// 执行提交操作：默认以确定结果关闭窗体
        /// </summary>
        public virtual void OnCommit()
        {
            // Setting DialogResult before Close lets a ShowDialog caller see OK; an override that
            // skips this step leaves the result unchanged.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 点击“关闭”前的确认：默认允许关闭
        /// </summary>
        public virtual bool OnConfirmClose()
        {
            return true;
        }

        private void butCommit_Click(object sender, EventArgs e)
        {
            this.OnCommit();
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            // If an override returns false, the form stays open; this path never sets DialogResult
            // itself.
            if (this.OnConfirmClose())
            {
                this.Close();
            }
        }

        private void InitializeComponent()
        {
            this.labHeader = new System.Windows.Forms.Label();
            this.butCommit = new DXButton();
            this.butClose = new DXButton();
            this.SuspendLayout();
            // 
            // labHeader
            // 
            this.labHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labHeader.AutoEllipsis = true;
            this.labHeader.BackColor = System.Drawing.Color.Transparent;
            this.labHeader.Location = new System.Drawing.Point(12, 9);
            this.labHeader.Name = "labHeader";
            this.labHeader.Size = new System.Drawing.Size(407, 20);
            this.labHeader.TabIndex = 1000000005;
            // 
            // butCommit
            // 
            this.butCommit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCommit.Location = new System.Drawing.Point(263, 274);
            this.butCommit.Name = "butCommit";
            this.butCommit.Size = new System.Drawing.Size(75, 23);
            this.butCommit.TabIndex = 1000000006;
            this.butCommit.Text = "确定";
            this.butCommit.Click += new System.EventHandler(this.butCommit_Click);
            // 
            // butClose
            // 
            this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butClose.Location = new System.Drawing.Point(344, 274);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(75, 23);
            this.butClose.TabIndex = 1000000007;
            this.butClose.Text = "关闭";
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // DXFrmTitle
            // 
            this.Controls.Add(this.labHeader);
            this.Controls.Add(this.butCommit);
            this.Controls.Add(this.butClose);
            this.Name = "DXFrmTitle";
            this.ResumeLayout(false);
        }
    }
}
