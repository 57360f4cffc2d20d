using System;
using DevExpress.XtraEditors;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;

namespace Dalsalia.UI.WinForms4DXperience
{
    public class DXButtonEdit4QQNumber : DXButtonEdit
    {
        private System.ComponentModel.IContainer components;

        public DXButtonEdit4QQNumber():base()
        {
            this.InitializeComponent();
            // Click and glyph handlers are attached only when DrarorelRunTime is set.
            if (Dalsalia.UI.WinForms4DXperience.DXUIStyle.DrarorelRunTime)
            {
                this.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.Properties_ButtonClick);
                this.Properties.Buttons.CollectionChanged += new CollectionChangeEventHandler(Buttons_CollectionChanged);
            }
        }

        /// <summary>
        /// As with the other button edits, Buttons[0] is restyled on every add, whichever button
        /// was added.
        /// </summary>
        private void Buttons_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Add)
            {
                this.Properties.Buttons[0].Kind = ButtonPredefines.Glyph;
                this.Properties.Buttons[0].Image = Imgs.Button_OpenQQDialog;
            }
        }

        /// <summary>
        /// Attached to Properties.ButtonClick, so every button of the editor triggers it, not only
        /// the first.
        /// </summary>
        private void Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The text is trimmed only for this test, and the untrimmed text goes into the link.
            if (String.IsNullOrEmpty(this.Text.Trim()))
            {
                return;
            }
            // Failures from Process.Start, such as having no handler for the tencent scheme, are
            // swallowed silently.
            try
            {
                System.Diagnostics.Process.Start(String.Format("tencent://message/?uin={0}", Uri.EscapeDataString(this.Text)));
            }
            catch
            {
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
