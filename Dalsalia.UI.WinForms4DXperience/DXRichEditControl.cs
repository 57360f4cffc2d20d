/*
 * Rich text editor with application presets. The parameterless constructor switches to the simple
 * view, sets WordML as the current and default save format, and uses centimeters as the unit. Its
 * designer code builds a context menu with one item, owned by the components container.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Model;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Layout;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 富文本
    /// </summary>
    public class DXRichEditControl : DevExpress.XtraRichEdit.RichEditControl
    {
        private bool mDXIsAutoBinding;

        /// <summary>
        /// 是否自动绑定
        /// </summary>
        public bool DXIsAutoBinding
        {
            get { return mDXIsAutoBinding; }
            set { mDXIsAutoBinding = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DXRichEditControl()
            : base()
        {
            InitializeComponent();
            this.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            this.Options.DocumentSaveOptions.CurrentFormat = DocumentFormat.WordML;
            this.Options.DocumentSaveOptions.DefaultFormat = DocumentFormat.WordML;
            this.Unit = DocumentUnit.Centimeter;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="container"></param>
        public DXRichEditControl(System.ComponentModel.IContainer container)
        {
            // This constructor registers the control with the given container and then runs only
            // InitializeComponent. View, save formats and unit therefore keep the base control's
            // defaults.
            container.Add(this);
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripMenuItem menuEditBySystem;
        private System.Windows.Forms.ContextMenuStrip cms;

        protected override void Dispose(bool disposing) 
        {
            if(disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The menu is created with components as its container, so Dispose releases it together
        /// with the container.
        /// </summary>
        private void InitializeComponent() 
        {
            this.components = new System.ComponentModel.Container();
            this.cms = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuEditBySystem = new System.Windows.Forms.ToolStripMenuItem();
            this.cms.SuspendLayout();
            this.SuspendLayout();
            // 
            // cms
            // 
            this.cms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEditBySystem});
            this.cms.Name = "cms";
            this.cms.Size = new System.Drawing.Size(61, 4);
            // 
            // menuEditBySystem
            // 
            this.menuEditBySystem.Name = "menuEditBySystem";
            this.menuEditBySystem.Size = new System.Drawing.Size(178, 22);
            this.menuEditBySystem.Text = "toolStripMenuItem1";
            this.cms.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
