// Stands in for part of the DevExpress WinForms suite: the XtraTab namespace, which 002 only imports.
namespace DevExpress.XtraTab
{
    public partial class XtraTabControl : System.Windows.Forms.TabControl { }
}
