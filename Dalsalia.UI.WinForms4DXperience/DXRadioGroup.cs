/*
 * Radio group that adds only a DXIsAutoBinding flag to the DevExpress RadioGroup. The flag is
 * stored and returned without other effect here.
 */
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 单选控件
    /// </summary>
    public class DXRadioGroup : DevExpress.XtraEditors.RadioGroup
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
        public DXRadioGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// components is disposed only on an explicit Dispose call, before the base control's own
        /// cleanup.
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
