// Stands in for part of the DevExpress WinForms suite (DevExpress.Accessibility): only named when an editor is registered.
namespace DevExpress.Accessibility
{
    public partial class PopupEditAccessible { }
}
