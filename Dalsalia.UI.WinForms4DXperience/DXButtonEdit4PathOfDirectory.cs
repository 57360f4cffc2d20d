/*
 * A DXButtonEdit for a folder path, with its behavior active only if DXUIStyle.DrarorelRunTime was
 * true at construction. It then takes the default style controller, shows an open-directory glyph
 * and handles button clicks. With no path, or with IsButtonClickOpenDirectory off, a click lets
 * the user pick a folder in a FolderBrowserDialog that is created once and reused. A click on an
 * existing folder or file opens it through the shell, and any other path shows a message. Whenever
 * properties change, the tab stop follows the read-only state.
 */
using System;
using DevExpress.XtraEditors;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;
using System.IO;
using System.Windows.Forms;

namespace Dalsalia.UI.WinForms4DXperience
{
    public class DXButtonEdit4PathOfDirectory : DXButtonEdit
    {
        private FolderBrowserDialog mFBD;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// When true, a click on a filled-in box opens the path instead of browsing.
        /// </summary>
        private Boolean mIsButtonClickOpenDirectory = true;
        public Boolean IsButtonClickOpenDirectory
        {
            get { return this.mIsButtonClickOpenDirectory; }
            set { this.mIsButtonClickOpenDirectory = value; }
        }
        /// <summary>
        /// Read only when the dialog is first created, so a later change does not reach the dialog.
        /// </summary>
        private String mFDBDescription = "选择文件夹";
        public String FDBDescription
        {
            get { return this.mFDBDescription; }
            set { this.mFDBDescription = value; }
        }

        public DXButtonEdit4PathOfDirectory():base()
        {
            this.InitializeComponent();
            if (Dalsalia.UI.WinForms4DXperience.DXUIStyle.DrarorelRunTime)
            {
                this.StyleController = DXHelper.DefaultStyleControler;
                this.Properties.Buttons.CollectionChanged += new CollectionChangeEventHandler(Buttons_CollectionChanged);
                this.ButtonClick += new ButtonPressedEventHandler(DXButtonEdit4PathOfDirectory_ButtonClick);
                this.PropertiesChanged+=new EventHandler(DXButtonEdit4PathOfDirectory_PropertiesChanged);
            }
        }

        private void DXButtonEdit4PathOfDirectory_PropertiesChanged(object sender, EventArgs e)
        {
            // Read-only boxes are skipped when tabbing.
            this.TabStop = !this.Properties.ReadOnly;
        }


        private void Buttons_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Add)
            {
                this.Properties.Buttons[0].Kind = ButtonPredefines.Glyph;
                this.Properties.Buttons[0].Image = Imgs.Button_OpenDirectory;
            }
        }

        private void DXButtonEdit4PathOfDirectory_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Any exception from the dialog or from Process.Start is swallowed, so a click never
            // raises an error.
            try
            {
                // Browsing happens when open mode is off or the box is empty, and in that case a
                // read-only box does nothing. In open mode, a read-only box that holds a path
                // still opens it.
                if (!this.mIsButtonClickOpenDirectory ||
                    this.EditValue==null || 
                    String.IsNullOrEmpty(this.EditValue.ToString()))
                {
                    if (this.Properties.ReadOnly)
                    {
                        return;
                    }
                    if (this.mFBD == null)
                    {
                        this.mFBD = new FolderBrowserDialog();
                        this.mFBD.Description = this.mFDBDescription;
                    }
                    if (this.mFBD == null)
                    {
                        return;
                    }
                    // The dialog's root is reset to the desktop before each showing.
                    this.mFBD.RootFolder = Environment.SpecialFolder.Desktop;
                    if (this.mFBD.ShowDialog() == DialogResult.OK)
                    {
                        // Only OK changes EditValue, so cancelling keeps the old value.
                        this.EditValue = this.mFBD.SelectedPath;
                    }
                }
                else if (Directory.Exists(this.EditValue.ToString()))
                {
                    System.Diagnostics.Process.Start(this.EditValue.ToString());
                }
                else if (File.Exists(this.EditValue.ToString()))
                {
                    // A file path is also accepted, and the shell opens it with its associated
                    // program.
                    System.Diagnostics.Process.Start(this.EditValue.ToString());
                }
                else
                {
                    MessageBox.Show("无法访问设定的文件夹路径。\r\n请检查确认路径是否正确。\r\n请检查确认网络是否畅通（如果是网络路径的话）。");
                }
            }
            catch (Exception)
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
