/*
 * A DevExpress SimpleButton that disables itself while its Click handlers run, then re-enables
 * itself in a finally block.
 */
using System;
using DevExpress.XtraEditors;
namespace Dalsalia.UI.WinForms4DXperience
{
    public class DXButton : DevExpress.XtraEditors.SimpleButton
    {
        private System.ComponentModel.IContainer components;

        public DXButton():base()
        {
            this.InitializeComponent();
        }

        protected override void OnClick(EventArgs e)
        {
            try
            {
                base.Enabled = false;
                base.OnClick(e);
            }
            finally
            {
                // This runs even when a handler throws, and it always leaves the button enabled,
                // whatever Enabled was before the click.
                base.Enabled = true;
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

    }
}
