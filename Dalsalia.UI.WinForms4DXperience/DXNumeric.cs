/*
 * Wraps a DevExpress CalcEdit in a user control; the editor is docked to fill, so it takes the
 * control's full size.
 */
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
        /// <summary>
        /// Disposes the designer container if one exists; the docked editor is a child control and
        /// is disposed by base.Dispose.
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
        /// Creates the CalcEdit docked to fill, then sets scaling, name and the default 100 × 21 size.
        /// </summary>
        private void InitializeComponent()
        {
            this.mEdit = new DevExpress.XtraEditors.CalcEdit();
            this.SuspendLayout();
            // 
            // mEdit
            // 
            this.mEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mEdit.Location = new System.Drawing.Point(0, 0);
            this.mEdit.Name = "mEdit";
            this.mEdit.Size = new System.Drawing.Size(100, 21);
            this.mEdit.TabIndex = 0;
            // 
            // DXNumeric
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mEdit);
            this.Name = "DXNumeric";
            this.Size = new System.Drawing.Size(100, 21);
            this.ResumeLayout(false);
        }
    }
}
