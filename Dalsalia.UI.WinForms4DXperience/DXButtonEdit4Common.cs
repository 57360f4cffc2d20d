/*
 * A DXButtonEdit that turns its first editor button into a glyph button showing Imgs.Button_Common
 * whenever a button is added. This happens only if DXUIStyle.DrarorelRunTime was true when the
 * control was built.
 */
using System;
using DevExpress.XtraEditors;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;

namespace Dalsalia.UI.WinForms4DXperience
{
    public class DXButtonEdit4Common : DXButtonEdit
    {
        /// <summary>
        /// Created in InitializeComponent and disposed with the control.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public DXButtonEdit4Common():base()
        {
            this.InitializeComponent();
            // The glyph handler is attached only when DrarorelRunTime is set, so otherwise buttons
            // keep their default look.
            if (Dalsalia.UI.WinForms4DXperience.DXUIStyle.DrarorelRunTime)
                this.Properties.Buttons.CollectionChanged += new CollectionChangeEventHandler(Buttons_CollectionChanged);
        }

        /// <summary>
        /// Whichever button is added, Buttons[0] is the one restyled. Later buttons keep their own
        /// kind and image, while the first is set again on each add.
        /// </summary>
        private void Buttons_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Add)
            {
                this.Properties.Buttons[0].Kind = ButtonPredefines.Glyph;
                this.Properties.Buttons[0].Image = Imgs.Button_Common;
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
