// Stands in for part of the DevExpress WinForms suite (DevExpress.XtraEditors.Controls): editor buttons, item
// collections, event arguments and the editors' localizer.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder }

    public enum ButtonPredefines { Ellipsis, Combo, Glyph }

    public enum PictureSizeMode { Clip, Zoom, Squeeze }

    public enum ShowDropDown { SingleClick, DoubleClick }

    public enum TextEditStyles { Standard, HideTextEditor }

    public enum StringId
    {
        XtraMessageBoxOkButtonText, XtraMessageBoxCancelButtonText, XtraMessageBoxYesButtonText, XtraMessageBoxNoButtonText,
        XtraMessageBoxAbortButtonText, XtraMessageBoxRetryButtonText, XtraMessageBoxIgnoreButtonText,
        TextEditMenuUndo, TextEditMenuCut, TextEditMenuCopy, TextEditMenuPaste, TextEditMenuDelete, TextEditMenuSelectAll
    }

    /// <summary>A collection that tells when items are added, removed or cleared.</summary>
    public partial class NotifyingCollection<T> : Collection<T>
    {
        public event CollectionChangeEventHandler CollectionChanged;

        public void AddRange(T[] items) { foreach (T item in items) Add(item); }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Raise(CollectionChangeAction.Add, item); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Raise(CollectionChangeAction.Refresh, item); }
        protected override void RemoveItem(int index) { T item = this[index]; base.RemoveItem(index); Raise(CollectionChangeAction.Remove, item); }
        protected override void ClearItems() { base.ClearItems(); Raise(CollectionChangeAction.Refresh, null); }

        private void Raise(CollectionChangeAction action, object item)
        {
            if (CollectionChanged != null) CollectionChanged(this, new CollectionChangeEventArgs(action, item));
        }
    }

    public partial class EditorButton
    {
        private Image mImage;
        private bool mVisible = true;
        /// <summary>The button shown for this entry by its ButtonEdit, if any.</summary>
        internal Button mControl;

        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        public ButtonPredefines Kind { get; set; }
        public bool IsDefaultButton { get; set; }
        public object Tag { get; set; }
        public Image Image
        {
            get { return mImage; }
            set { mImage = value; if (mControl != null) mControl.Image = value; }
        }
        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; if (mControl != null) mControl.Visible = value; }
        }
    }

    public partial class EditorButtonCollection : NotifyingCollection<EditorButton> { }

    public partial class ComboBoxItemCollection : NotifyingCollection<object> { }

    public partial class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description; Value = value; ImageIndex = imageIndex;
        }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }
        public override string ToString() { return Description; }
    }

    public partial class ImageComboBoxItemCollection : ComboBoxItemCollection { }

    public partial class RadioGroupItem
    {
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
    }

    public partial class RadioGroupItemCollection : NotifyingCollection<RadioGroupItem> { }

    public partial class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public partial class ChangingEventArgs : CancelEventArgs { }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public partial class QueryDisplayTextEventArgs : EventArgs
    {
        public QueryDisplayTextEventArgs(object editValue, string displayText) { EditValue = editValue; DisplayText = displayText; }
        public object EditValue { get; private set; }
        public string DisplayText { get; set; }
    }
    public delegate void QueryDisplayTextEventHandler(object sender, QueryDisplayTextEventArgs e);

    public partial class QueryResultValueEventArgs : EventArgs
    {
        public QueryResultValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
    }
    public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);

    /// <summary>The editors' texts; a calling program installs its own through Active.</summary>
    public partial class Localizer
    {
        private static Localizer mActive;

        public static Localizer Active
        {
            get { return mActive ?? (mActive = new Localizer()); }
            set { mActive = value; }
        }

        public virtual string GetLocalizedString(StringId id)
        {
            switch (id)
            {
                case StringId.XtraMessageBoxOkButtonText: return "OK";
                case StringId.XtraMessageBoxCancelButtonText: return "Cancel";
                case StringId.XtraMessageBoxYesButtonText: return "Yes";
                case StringId.XtraMessageBoxNoButtonText: return "No";
                case StringId.XtraMessageBoxAbortButtonText: return "Abort";
                case StringId.XtraMessageBoxRetryButtonText: return "Retry";
                case StringId.XtraMessageBoxIgnoreButtonText: return "Ignore";
            }
            // Every id after the message-box ones starts with TextEditMenu, so cutting those 12
            // letters turns TextEditMenuSelectAll into SelectAll. DevExpress's own menu texts
            // differ, with spaces and access-key ampersands such as Select &All.
            return id.ToString().Substring("TextEditMenu".Length);
        }
    }
}
