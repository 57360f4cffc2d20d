// Stands in for part of the DevExpress WinForms suite (DevExpress.XtraEditors): forms, user controls, panels, buttons
// and the message box, each handing display to its nearest WinForms class.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public interface IStyleController { }

    public partial class StyleController : Component, IStyleController { }

    public enum PopupFilterMode { Default, StartsWith }

    public partial class XtraForm : Form
    {
        private readonly AppearanceObject mAppearance = new AppearanceObject();

        public AppearanceObject Appearance { get { return mAppearance; } }
    }

    public partial class XtraUserControl : UserControl { }

    public partial class XtraScrollableControl : ScrollableControl { }

    public partial class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class PopupContainerControl : PanelControl
    {
        /// <summary>The editor that shows this control in its popup.</summary>
        public PopupContainerEdit OwnerEdit { get; internal set; }
    }

    public partial class SimpleButton : Button
    {
        private readonly AppearanceObject mAppearance = new AppearanceObject();

        public AppearanceObject Appearance { get { return mAppearance; } }
    }

    public static partial class XtraMessageBox
    {
        public static DialogResult Show(string text) { return MessageBox.Show(text); }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
