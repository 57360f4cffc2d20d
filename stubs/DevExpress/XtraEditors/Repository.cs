// Stands in for part of the DevExpress WinForms suite (DevExpress.XtraEditors.Repository): the settings behind each
// editor, shared by a stand-alone editor (its Properties) and by grid columns (ColumnEdit).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem : Component, ISupportInitialize
    {
        private readonly AppearanceObject mAppearance = new AppearanceObject();
        private bool mReadOnly;

        /// <summary>Raised to the owning editor when a setting that shows changes.</summary>
        internal event EventHandler Changed;

        public event ChangingEventHandler EditValueChanging;
        public event KeyEventHandler KeyDown;

        public AppearanceObject Appearance { get { return mAppearance; } }
        /// <summary>
        /// Starts false in this stub and nothing shown here reads it. DevExpress's RepositoryItem
        /// defaults AutoHeight to true, so that editor height follows the font.
        /// </summary>
        public bool AutoHeight { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        /// <summary>The editor whose Properties this is; null for a grid column's item.</summary>
        public BaseEdit OwnerEdit { get; internal set; }
        public virtual string EditorTypeName { get { return GetType().Name.Replace("RepositoryItem", ""); } }

        public bool ReadOnly
        {
            get { return mReadOnly; }
            set { if (mReadOnly != value) { mReadOnly = value; OnChanged(); } }
        }

        /// <summary>
        /// Both are empty here, so each ReadOnly or TextEditStyle change notifies the owning editor
        /// at once. DevExpress holds back handling of changes from BeginInit until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        protected internal void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
        internal void RaiseEditValueChanging(object sender, ChangingEventArgs e) { if (EditValueChanging != null) EditValueChanging(sender, e); }
        internal void RaiseKeyDown(object sender, KeyEventArgs e) { if (KeyDown != null) KeyDown(sender, e); }
    }

    public partial class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (RepositoryItem item in items) Add(item); }
    }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly MaskProperties mMask = new MaskProperties();
        private TextEditStyles mTextEditStyle;

        public DefaultBoolean AllowNullInput { get; set; }
        public MaskProperties Mask { get { return mMask; } }
        /// <summary>
        /// A plain property that raises no Changed, unlike ReadOnly and TextEditStyle. In
        /// DevExpress a MaxLength above 0 caps how many characters can be typed, and 0 means no
        /// limit.
        /// </summary>
        public int MaxLength { get; set; }
        public string NullText { get; set; }
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }

        /// <summary>Anything but Standard keeps the user from typing into the editor.</summary>
        public TextEditStyles TextEditStyle
        {
            get { return mTextEditStyle; }
            set { if (mTextEditStyle != value) { mTextEditStyle = value; OnChanged(); } }
        }
    }

    public partial class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private readonly EditorButtonCollection mButtons = new EditorButtonCollection();

        public event ButtonPressedEventHandler ButtonClick;

        public EditorButtonCollection Buttons { get { return mButtons; } }

        internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) { if (ButtonClick != null) ButtonClick(sender, e); }
    }

    public partial class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public event CancelEventHandler QueryPopUp;
        public event CancelEventHandler QueryCloseUp;

        public ShowDropDown ShowDropDown { get; set; }

        /// <summary>Asks the handlers; true when one of them cancels.</summary>
        internal bool RaiseQuery(bool isPopUp, object sender)
        {
            CancelEventHandler h = isPopUp ? QueryPopUp : QueryCloseUp;
            CancelEventArgs e = new CancelEventArgs();
            if (h != null) h(sender, e);
            return e.Cancel;
        }
    }

    public partial class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        private readonly ComboBoxItemCollection mItems;

        public RepositoryItemComboBox() : this(new ComboBoxItemCollection()) { }
        protected RepositoryItemComboBox(ComboBoxItemCollection items) { mItems = items; }

        public ComboBoxItemCollection Items { get { return mItems; } }
    }

    public partial class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public RepositoryItemImageComboBox() : base(new ImageComboBoxItemCollection()) { }

        public new ImageComboBoxItemCollection Items { get { return (ImageComboBoxItemCollection)base.Items; } }
        public object LargeImages { get; set; }
        public object SmallImages { get; set; }
    }

    public partial class RepositoryItemDateEdit : RepositoryItemPopupBase { }

    public partial class RepositoryItemGridLookUpEdit : RepositoryItemPopupBase
    {
        private readonly DevExpress.XtraGrid.Views.Grid.GridView mView = new DevExpress.XtraGrid.Views.Grid.GridView();

        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public bool ImmediatePopup { get; set; }
        public PopupFilterMode PopupFilterMode { get; set; }
        public bool ShowFooter { get; set; }
        public DevExpress.XtraGrid.Views.Grid.GridView View { get { return mView; } }
    }

    public partial class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        private PopupContainerControl mPopupControl;

        public event QueryDisplayTextEventHandler QueryDisplayText;
        public event QueryResultValueEventHandler QueryResultValue;

        public bool CloseOnLostFocus { get; set; }
        public bool CloseOnOuterMouseClick { get; set; }
        public bool PopupSizeable { get; set; }
        public bool ShowPopupCloseButton { get; set; }
        public RepositoryItemPopupContainerEdit Properties { get { return this; } }

        /// <summary>The control shown in the popup; it belongs to the editor that owns these settings.</summary>
        public PopupContainerControl PopupControl
        {
            get { return mPopupControl; }
            set
            {
                mPopupControl = value;
                if (value != null && OwnerEdit is PopupContainerEdit) value.OwnerEdit = (PopupContainerEdit)OwnerEdit;
            }
        }

        internal string RaiseQueryDisplayText(object sender, object editValue, string text)
        {
            QueryDisplayTextEventArgs e = new QueryDisplayTextEventArgs(editValue, text);
            if (QueryDisplayText != null) QueryDisplayText(sender, e);
            return e.DisplayText;
        }

        internal object RaiseQueryResultValue(object sender, object value)
        {
            QueryResultValueEventArgs e = new QueryResultValueEventArgs(value);
            if (QueryResultValue != null) QueryResultValue(sender, e);
            return e.Value;
        }
    }

    public partial class RepositoryItemRadioGroup : RepositoryItem
    {
        private readonly RadioGroupItemCollection mItems = new RadioGroupItemCollection();

        public RepositoryItemRadioGroup() { mItems.CollectionChanged += delegate { OnChanged(); }; }

        public RadioGroupItemCollection Items { get { return mItems; } }
    }

    public partial class RepositoryItemCheckEdit : RepositoryItem { }

    public partial class RepositoryItemPictureEdit : RepositoryItem
    {
        public int BestFitWidth { get; set; }
        public string NullText { get; set; }
        public PictureSizeMode SizeMode { get; set; }
    }

    public partial class RepositoryItemTrackBar : RepositoryItem
    {
        public int Maximum { get; set; }
        public int Minimum { get; set; }
    }
}
