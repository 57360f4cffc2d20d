namespace Dalsalia.UI.WinForms4DXperience
{
    partial class DXFrm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.TipHelper = new System.Windows.Forms.ToolTip(this.components);
            this.TipInformer = new System.Windows.Forms.ToolTip(this.components);
            this.labWaiting = new DXLabWaiting();
            this.SuspendLayout();
            // 
            // labWaiting
            // 
            this.labWaiting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labWaiting.BackColor = System.Drawing.Color.White;
            this.labWaiting.GradientColor1 = System.Drawing.Color.White;
            this.labWaiting.GradientColor2 = System.Drawing.Color.Purple;
            this.labWaiting.Interval = 10;
            this.labWaiting.Location = new System.Drawing.Point(0, 35);
            this.labWaiting.Name = "labWaiting";
            this.labWaiting.ScrollWay = DXLabWaiting.ScrollGradientAlign.Horizontal;
            this.labWaiting.Size = new System.Drawing.Size(434, 3);
            this.labWaiting.Speed = 5;
            this.labWaiting.Start = false;
            this.labWaiting.TabIndex = 1000000004;
            // 
            // DXFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(431, 307);
            this.Controls.Add(this.labWaiting);
            this.KeyPreview = true;
            this.Name = "DXFrm";
            this.Text = "DXFrm";
            this.ResumeLayout(false);

        }

        protected System.Windows.Forms.ToolTip TipHelper;
        private System.Windows.Forms.ToolTip TipInformer;
        private DXLabWaiting labWaiting;
    }
}
