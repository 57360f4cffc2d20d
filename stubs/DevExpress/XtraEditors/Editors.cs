// Stands in for part of the DevExpress WinForms suite (DevExpress.XtraEditors): the editors. Text editors are WinForms
// text boxes whose EditValue follows the text; popups open in a borderless window below the editor.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>Base of the text-box editors: EditValue follows what is typed, and its settings live in Properties.</summary>
    public partial class BaseEdit : TextBox
    {
        private readonly RepositoryItem mProperties;
        private object mEditValue;
        private string mValueText = string.Empty;

        public event EventHandler PropertiesChanged;

        public BaseEdit()
        {
            mProperties = CreateRepositoryItem();
            mProperties.OwnerEdit = this;
            mProperties.Changed += delegate { OnPropertiesChanged(); };
        }

        protected virtual RepositoryItem CreateRepositoryItem() { return new RepositoryItemTextEdit(); }

        public RepositoryItem Properties { get { return mProperties; } }
        public bool IsDesignMode { get { return DesignMode; } }
        public IStyleController StyleController { get; set; }
        public string ToolTip { get; set; }

        /// <summary>The value edited; text typed since it was set is parsed into it when read.</summary>
        public object EditValue
        {
            get
            {
                if (Text != mValueText)
                {
                    mValueText = Text;
                    mEditValue = ParseEditValue(mValueText);
                }
                return mEditValue;
            }
            set
            {
                object old = EditValue;
                if (Equals(old, value)) return;
                ChangingEventArgs e = new ChangingEventArgs();
                mProperties.RaiseEditValueChanging(this, e);
                if (e.Cancel) return;
                mEditValue = value;
                Text = FormatEditValue(mEditValue);
                mValueText = Text;
                OnEditValueChanged();
            }
        }

        protected virtual string FormatEditValue(object value) { return Convert.ToString(value); }
        protected virtual object ParseEditValue(string text) { return text; }
        protected virtual void OnEditValueChanged() { }

        /// <summary>Read-only settings, and any style but Standard, stop typing.</summary>
        protected virtual void OnPropertiesChanged()
        {
            RepositoryItemTextEdit t = mProperties as RepositoryItemTextEdit;
            base.ReadOnly = mProperties.ReadOnly || (t != null && t.TextEditStyle != TextEditStyles.Standard);
            if (PropertiesChanged != null) PropertiesChanged(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            mProperties.RaiseKeyDown(this, e);
        }
    }

    public partial class TextEdit : BaseEdit
    {
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }
    }

    /// <summary>A text editor with buttons at its right edge, one WinForms button per entry of Properties.Buttons.</summary>
    public partial class ButtonEdit : TextEdit
    {
        public ButtonEdit() { Properties.Buttons.CollectionChanged += delegate { UpdateButtons(); }; }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemButtonEdit(); }

        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }

        /// <summary>The same event as Properties.ButtonClick; the sender is the editor.</summary>
        public event ButtonPressedEventHandler ButtonClick
        {
            add { Properties.ButtonClick += value; }
            remove { Properties.ButtonClick -= value; }
        }

        private void UpdateButtons()
        {
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                if (Controls[i].Tag is EditorButton) Controls[i].Dispose();
            }
            foreach (EditorButton eb in Properties.Buttons)
            {
                EditorButton button = eb;
                Button b = new Button();
                b.Tag = button;
                b.Image = button.Image;
                b.Visible = button.Visible;
                b.Width = 20;
                b.Dock = DockStyle.Right;
                b.Cursor = Cursors.Default;
                b.Click += delegate { Properties.RaiseButtonClick(this, new ButtonPressedEventArgs(button)); };
                button.mControl = b;
                Controls.Add(b);
            }
        }
    }

    /// <summary>The editor sits in a window without border shown under the editor while the popup is open.</summary>
    internal sealed class PopupWindow : Form
    {
        public PopupWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        protected override bool ShowWithoutActivation { get { return true; } }
    }

    public partial class PopupBaseEdit : ButtonEdit
    {
        private PopupWindow mPopupWindow;
        private bool mIsPopupOpen;

        public event EventHandler Popup;

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPopupBase(); }

        public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }
        public bool IsPopupOpen { get { return mIsPopupOpen; } }

        /// <summary>The control the popup shows; null opens no window.</summary>
        protected virtual Control GetPopupControl() { return null; }

        protected virtual void OnPopupClosed() { }

        /// <summary>Opens the popup unless a QueryPopUp handler cancels, then raises Popup.</summary>
        public void ShowPopup()
        {
            if (mIsPopupOpen || Properties.RaiseQuery(true, this)) return;
            mIsPopupOpen = true;
            Control c = GetPopupControl();
            if (c != null)
            {
                if (mPopupWindow == null) mPopupWindow = new PopupWindow();
                if (c.Parent != mPopupWindow)
                {
                    mPopupWindow.Controls.Clear();
                    mPopupWindow.Controls.Add(c);
                }
                c.Location = Point.Empty;
                mPopupWindow.ClientSize = c.Size;
                // The popup always opens just below the editor, even near the bottom of the
                // screen. DevExpress opens it above the editor when there is no room below.
                mPopupWindow.Location = PointToScreen(new Point(0, Height));
                mPopupWindow.Show();
            }
            if (Popup != null) Popup(this, EventArgs.Empty);
        }

        /// <summary>Closes the popup unless a QueryCloseUp handler cancels.</summary>
        public void ClosePopup()
        {
            if (!mIsPopupOpen || Properties.RaiseQuery(false, this)) return;
            mIsPopupOpen = false;
            if (mPopupWindow != null) mPopupWindow.Hide();
            OnPopupClosed();
        }

        /// <summary>F4 and Alt+Down open or close the popup.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
            {
                if (mIsPopupOpen) ClosePopup(); else ShowPopup();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && mPopupWindow != null)
            {
                mPopupWindow.Controls.Clear();
                mPopupWindow.Dispose();
                mPopupWindow = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Shows Properties.PopupControl in its popup; the display text and the value on closing pass through
    /// QueryDisplayText and QueryResultValue.</summary>
    public partial class PopupContainerEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPopupContainerEdit(); }

        public new RepositoryItemPopupContainerEdit Properties { get { return (RepositoryItemPopupContainerEdit)base.Properties; } }

        protected override Control GetPopupControl()
        {
            if (Properties.PopupControl != null) Properties.PopupControl.OwnerEdit = this;
            return Properties.PopupControl;
        }

        protected override string FormatEditValue(object value)
        {
            return Properties.RaiseQueryDisplayText(this, value, base.FormatEditValue(value));
        }

        protected override void OnPopupClosed() { EditValue = Properties.RaiseQueryResultValue(this, EditValue); }
    }

    /// <summary>Picks one of Properties.Items; the popup lists them and a click picks one.</summary>
    public partial class ComboBoxEdit : PopupBaseEdit
    {
        private ListBox mList;
        private int mSelectedIndex = -1;

        public event EventHandler SelectedIndexChanged;

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemComboBox(); }

        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }

        public int SelectedIndex
        {
            get { return Properties.Items.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
        }

        protected override object ParseEditValue(string text)
        {
            foreach (object item in Properties.Items)
            {
                if (Convert.ToString(item) == text) return item;
            }
            return text;
        }

        protected override void OnEditValueChanged()
        {
            int i = SelectedIndex;
            if (i == mSelectedIndex) return;
            mSelectedIndex = i;
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
        }

        protected override Control GetPopupControl()
        {
            if (mList == null)
            {
                mList = new ListBox();
                mList.Click += delegate { SelectedIndex = mList.SelectedIndex; ClosePopup(); };
            }
            mList.Items.Clear();
            foreach (object item in Properties.Items) mList.Items.Add(item);
            mList.SelectedIndex = SelectedIndex;
            // The list is made tall enough for every item: 3 items of ItemHeight 13 give 3 * 13 +
            // 4 = 43 pixels, and an empty list still gets one row. DevExpress's ComboBoxEdit shows
            // at most DropDownRows rows, 7 by default, and scrolls the rest.
            mList.Size = new Size(Width, Math.Max(1, mList.Items.Count) * mList.ItemHeight + 4);
            return mList;
        }
    }

    public partial class DateEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemDateEdit(); }

        public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }

        protected override string FormatEditValue(object value)
        {
            return value is DateTime ? ((DateTime)value).ToString("d") : base.FormatEditValue(value);
        }

        /// <summary>Text that is no date gives no value.</summary>
        protected override object ParseEditValue(string text)
        {
            DateTime d;
            return DateTime.TryParse(text, out d) ? (object)d : null;
        }
    }

    /// <summary>A number editor: EditValue is the decimal typed, 0 for text that is no number.</summary>
    public partial class CalcEdit : PopupBaseEdit
    {
        protected override object ParseEditValue(string text)
        {
            decimal d;
            decimal.TryParse(text, out d);
            return d;
        }
    }

    public partial class GridLookUpEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemGridLookUpEdit(); }

        public new RepositoryItemGridLookUpEdit Properties { get { return (RepositoryItemGridLookUpEdit)base.Properties; } }
    }

    public partial class CheckEdit : CheckBox { }

    public partial class CheckedListBoxControl : CheckedListBox { }

    /// <summary>A panel of radio buttons, one per entry of Properties.Items; EditValue is the checked entry's value.</summary>
    public partial class RadioGroup : Panel
    {
        private readonly RepositoryItemRadioGroup mProperties = new RepositoryItemRadioGroup();
        private BorderStyles mBorderStyle;
        private int mSelectedIndex = -1;

        public event EventHandler PropertiesChanged;
        public event EventHandler SelectedIndexChanged;

        public RadioGroup()
        {
            mProperties.Changed += delegate
            {
                UpdateItems();
                if (PropertiesChanged != null) PropertiesChanged(this, EventArgs.Empty);
            };
        }

        public RepositoryItemRadioGroup Properties { get { return mProperties; } }

        public new BorderStyles BorderStyle
        {
            get { return mBorderStyle; }
            set
            {
                mBorderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public int SelectedIndex
        {
            get { return mSelectedIndex; }
            set
            {
                if (value < -1 || value >= mProperties.Items.Count) value = -1;
                if (value == mSelectedIndex) return;
                mSelectedIndex = value;
                for (int i = 0; i < Controls.Count; i++) ((RadioButton)Controls[i]).Checked = i == value;
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        public object EditValue
        {
            get { return mSelectedIndex < 0 ? null : mProperties.Items[mSelectedIndex].Value; }
            set
            {
                int index = -1;
                for (int i = 0; i < mProperties.Items.Count && index < 0; i++)
                {
                    if (Equals(mProperties.Items[i].Value, value)) index = i;
                }
                SelectedIndex = index;
            }
        }

        private void UpdateItems()
        {
            for (int i = Controls.Count - 1; i >= 0; i--) Controls[i].Dispose();
            for (int i = 0; i < mProperties.Items.Count; i++)
            {
                int index = i;
                RadioButton rb = new RadioButton();
                rb.Text = mProperties.Items[i].Description;
                rb.SetBounds(4, 20 * i, Math.Max(20, Width - 8), 20);
                rb.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                rb.Checked = i == mSelectedIndex;
                rb.CheckedChanged += delegate { if (rb.Checked) SelectedIndex = index; };
                Controls.Add(rb);
            }
        }
    }
}
