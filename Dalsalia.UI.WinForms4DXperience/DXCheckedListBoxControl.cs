/*
 * Checked list box that adds only a DXIsAutoBinding flag to the DevExpress control. The flag is
 * stored and returned here with no other effect, and the control keeps the usual designer
 * container, created in the constructor and disposed with the control.
 */
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 复选列表框
    /// </summary>
    public class DXCheckedListBoxControl : DevExpress.XtraEditors.CheckedListBoxControl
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

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DXCheckedListBoxControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The components container is released only on an explicit dispose (disposing true), not
        /// from finalization, before the base control frees its own resources.
        /// </summary>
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
        }
    }
}
