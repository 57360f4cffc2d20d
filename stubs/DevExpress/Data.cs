// Stands in for part of the DevExpress WinForms suite (DevExpress.Data): the summary and unbound column kinds.
namespace DevExpress.Data
{
    public enum SummaryItemType { Sum, Average, None }

    public enum UnboundColumnType { Bound, Decimal, Object }
}
