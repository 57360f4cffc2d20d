// Stands in for part of the DevExpress WinForms suite (DevExpress.Utils): appearance, text options and format
// settings are plain stored values.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    /// <summary>
    /// DevExpress's FormatType also has Custom, which is missing here, so code that uses
    /// FormatType.Custom does not compile against this stub.
    /// </summary>
    public enum FormatType { None, Numeric, DateTime }

    public enum HorzAlignment { Default, Near, Center, Far }

    public partial class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public partial class AppearanceOptionsEx : AppearanceOptions
    {
        public bool HighPriority { get; set; }
    }

    public partial class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public partial class AppearanceObject
    {
        private readonly AppearanceOptions mOptions;
        private readonly TextOptions mTextOptions = new TextOptions();
        private Font mFont = Control.DefaultFont;

        public AppearanceObject() : this(new AppearanceOptions()) { }

        protected AppearanceObject(AppearanceOptions options) { mOptions = options; }

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        /// <summary>Never null: an unset font reads back as the default control font.</summary>
        public Font Font { get { return mFont; } set { mFont = value ?? Control.DefaultFont; } }
        public AppearanceOptions Options { get { return mOptions; } }
        public TextOptions TextOptions { get { return mTextOptions; } }
    }

    public partial class AppearanceObjectEx : AppearanceObject
    {
        public AppearanceObjectEx() : base(new AppearanceOptionsEx()) { }

        public new AppearanceOptionsEx Options { get { return (AppearanceOptionsEx)base.Options; } }
    }

    public partial class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }
    }
}
