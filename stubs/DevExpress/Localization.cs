// Stands in for part of the DevExpress WinForms suite: the XtraBars and XtraPivotGrid localizers.
// A calling program replaces Active with its own localizer; the stand-in's own text for an id is its name.
namespace DevExpress.XtraBars.Localization
{
    public enum BarString { RibbonToolbarAbove, RibbonToolbarBelow, RibbonToolbarMinimizeRibbon, RibbonToolbarAddItem, RibbonToolbarRemoveItem }

    public partial class BarLocalizer
    {
        /// <summary>The localizer the bars read their text from.</summary>
        public static BarLocalizer Active { get; set; } = new BarLocalizer();
        public virtual string GetLocalizedString(BarString id) { return id.ToString(); }
    }
}

namespace DevExpress.XtraPivotGrid.Localization
{
    public enum PivotGridStringId { RowArea, ColumnArea, FilterArea, DataArea, GrandTotal, Total }

    public partial class PivotGridLocalizer
    {
        /// <summary>The localizer the pivot grid reads its text from.</summary>
        public static PivotGridLocalizer Active { get; set; } = new PivotGridLocalizer();
        public virtual string GetLocalizedString(PivotGridStringId id) { return id.ToString(); }
    }
}
