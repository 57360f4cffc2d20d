// Stands in for part of the DevExpress WinForms suite: the XtraRichEdit rich text editor, handing
// text to a WinForms RichTextBox and writing and reading its text as WordML.
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat { Undefined, PlainText, Rtf, WordML }
    public enum DocumentUnit { Document, Inch, Millimeter, Centimeter, Point }
    public enum RichEditViewType { PrintLayout, Draft, Simple }

    public partial class RichEditControl : RichTextBox
    {
        private static readonly XNamespace W = "http://schemas.microsoft.com/office/word/2003/wordml";
        private readonly RichEditControlOptions mOptions = new RichEditControlOptions();

        public RichEditViewType ActiveViewType { get; set; }
        public DocumentUnit Unit { get; set; }
        public RichEditControlOptions Options { get { return mOptions; } }

        /// <summary>The text as a WordML document, one paragraph per line.</summary>
        public string WordMLText
        {
            get
            {
                return new XDocument(new XElement(W + "wordDocument", new XAttribute(XNamespace.Xmlns + "w", W),
                    new XElement(W + "body", Lines.Select(l => new XElement(W + "p", new XElement(W + "r", new XElement(W + "t", l))))))).ToString();
            }
            set
            {
                Text = string.Join("\n", XDocument.Parse(value).Descendants(W + "p")
                    .Select(p => string.Concat(p.Descendants(W + "t").Select(t => t.Value))));
            }
        }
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
