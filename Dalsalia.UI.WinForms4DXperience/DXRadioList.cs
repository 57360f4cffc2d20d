/*
 * Scrollable list of radio choices built on an inner DevExpress RadioGroup whose height grows with
 * its item count. Subclasses fill it through AddItem and read or set the choice through
 * SelectedValue. Both of these set mIsSystemIniting while they change the group, so
 * OnSelectedItemChanged is not raised for changes they make.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 单选列表控件。
    /// </summary>
    [DefaultEvent("OnSelectedItemChanged")]
    public class DXRadioList : DevExpress.XtraEditors.XtraScrollableControl
    {
        /// <summary>
        /// True only while SelectedValue or AddItem is changing the group. The selection handler
        /// checks it to suppress the public event.
        /// </summary>
        private bool mIsSystemIniting = false;
        private DevExpress.XtraEditors.RadioGroup mRadioGroup;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 列表项被选择时触发
        /// </summary>
        public event EventHandler OnSelectedItemChanged;

        /// <summary>
        /// 当前选择的项的值
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected object SelectedValue
        {
            get
            {
                // Returns null when there is no inner group or nothing is selected (SelectedIndex
                // below zero).
                if (mRadioGroup == null) return null;
                if (mRadioGroup.SelectedIndex < 0) return null;
                return mRadioGroup.EditValue;
            }
            set
            {
                if (mRadioGroup == null) return;
                // The try/finally resets the flag even if the assignment throws, so later user
                // selections still raise the event.
                try
                {
                    mIsSystemIniting = true;
                    mRadioGroup.EditValue = value;
                }
                finally
                {
                    mIsSystemIniting = false;
                }
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DXRadioList()
        {
            InitializeComponent();
            // The inner RadioGroup exists only when DXUIStyle.DrarorelRunTime is true; otherwise
            // SelectedValue and AddItem do nothing.
            if (DXUIStyle.DrarorelRunTime)
            {
                mRadioGroup = new DevExpress.XtraEditors.RadioGroup();
                mRadioGroup.BackColor = System.Drawing.Color.Transparent;
                this.Controls.Add(mRadioGroup);
                // The group sits 3 pixels in and is 25 narrower than the control; for example, a
                // 200-wide list gives a 175-wide group. The resize handler keeps the same gap.
                mRadioGroup.Left = 3;
                mRadioGroup.Top = 3;
                mRadioGroup.Width = this.Width - 25;
                mRadioGroup.Height = 20;
                mRadioGroup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                mRadioGroup.Show();
                mRadioGroup.PropertiesChanged += new EventHandler(mRadioGroup_PropertiesChanged);
                mRadioGroup.SelectedIndexChanged += new EventHandler(mRadioGroup_SelectedIndexChanged);
                this.Resize += new EventHandler(DXRadioList_Resize);
            }
        }

        private void mRadioGroup_PropertiesChanged(object sender, EventArgs e)
        {
            // Height is 20 plus 20 per item; for example, 3 items give 80.
            mRadioGroup.Height = 20 + 20 * mRadioGroup.Properties.Items.Count;
        }

        private void DXRadioList_Resize(object sender, EventArgs e)
        {
            mRadioGroup.Width = this.Width - 25;
        }

        private void mRadioGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mIsSystemIniting == false)
            {
                if (this.OnSelectedItemChanged != null)
                {
                    this.OnSelectedItemChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 增加条目
        /// </summary>
        /// <param name="description">描述</param>
        /// <param name="value">值</param>
        protected void AddItem(string description, object value)
        {
            // Items are not added at design time, when there is no inner group, or after the inner
            // group has been disposed.
            if (this.DesignMode == true) return;
            if (mRadioGroup == null || mRadioGroup.IsDisposed == true) return;
            try
            {
                mIsSystemIniting = true;
                mRadioGroup.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(value, description));
            }
            finally
            {
                mIsSystemIniting = false;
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
            this.components = new System.ComponentModel.Container();
        }
    }
}
