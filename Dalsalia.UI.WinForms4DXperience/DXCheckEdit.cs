/*
 * A DevExpress CheckEdit that adds a DXIsAutoBinding flag, false by default, which it only stores.
 * It owns a component container that is disposed with it.
 */
using DevExpress.XtraEditors;
using System.ComponentModel;
namespace Dalsalia.UI.WinForms4DXperience
{
    public class DXCheckEdit : DevExpress.XtraEditors.CheckEdit
    {
        /// <summary>
        /// Backed by mDXIsAutoBinding, which nothing in this class reads.
        /// </summary>
        public bool DXIsAutoBinding
        {
            get { return this.mDXIsAutoBinding; }
            set { this.mDXIsAutoBinding = value; }
        }

        private bool mDXIsAutoBinding = false;

        private System.ComponentModel.IContainer components;

        public DXCheckEdit():base()
        {
            this.InitializeComponent();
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
        }
    }
}
