// Stands in for part of the DevExpress WinForms suite (DevExpress.Data): the summary and unbound column kinds.
namespace DevExpress.Data
{
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }

    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}
