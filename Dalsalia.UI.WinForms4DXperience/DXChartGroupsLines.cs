/*
 * Defines an empty user control that has only a components container and font-based scaling; it
 * hosts no chart and offers nothing beyond construction and disposal.
 */
using System.Drawing;
using System.Windows.Forms;
using Dalsalia.GTException;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using System.ComponentModel;

namespace Dalsalia.UI.WinForms4DXperience
{
    public class DXChartGroupsLines : XtraUserControl
    {
        private System.ComponentModel.IContainer components = null;

        public DXChartGroupsLines()
        {
            InitializeComponent();
        }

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
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
