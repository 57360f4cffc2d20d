// Stands in for part of the DevExpress WinForms suite: the XtraRichEdit rich text editor, handing
// text to a WinForms RichTextBox.
using System.Windows.Forms;

namespace DevExpress.XtraRichEdit
{
    /// <summary>
    /// Only two of the DevExpress document formats are defined here, while the DevExpress enum has
    /// more, such as PlainText and Rtf.
    /// </summary>
    public enum DocumentFormat { Undefined, WordML }
    public enum DocumentUnit { Document, Centimeter }
    public enum RichEditViewType { PrintLayout, Simple }

    public partial class RichEditControl : RichTextBox
    {
        private readonly RichEditControlOptions mOptions = new RichEditControlOptions();

        public RichEditViewType ActiveViewType { get; set; }
        public DocumentUnit Unit { get; set; }
        public RichEditControlOptions Options { get { return mOptions; } }
    }

    public partial class RichEditControlOptions
    {
        private readonly DocumentSaveOptions mDocumentSaveOptions = new DocumentSaveOptions();
        public DocumentSaveOptions DocumentSaveOptions { get { return mDocumentSaveOptions; } }
    }

    public partial class DocumentSaveOptions
    {
        public DocumentFormat CurrentFormat { get; set; }
        public DocumentFormat DefaultFormat { get; set; }
    }
}

// Namespaces 002 only imports.
namespace DevExpress.XtraRichEdit.Model { public partial class DocumentModel { } }
namespace DevExpress.XtraRichEdit.Commands { public partial class RichEditCommand { } }
namespace DevExpress.XtraRichEdit.Layout { public partial class DocumentLayout { } }
