using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 数值选择编辑框
    /// </summary>
    public class DXNumeric : DevExpress.XtraEditors.XtraUserControl
    {
        private DevExpress.XtraEditors.CalcEdit mEdit;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DXNumeric()
        {
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only scaling, name and the default 100 × 21 size are set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DXNumeric
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DXNumeric";
            this.Size = new System.Drawing.Size(100, 21);
            this.ResumeLayout(false);
        }
    }
}
