// Stands in for part of the DevExpress WinForms suite (DevExpress.XtraGrid.Localization): the grid's localizer.
// A calling program replaces Active with its own localizer; the stand-in's own text for an id is its name.
namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId
    {
        MenuColumnBestFitAllColumns, MenuColumnBestFit, MenuColumnColumnCustomization, MenuColumnClearFilter,
        MenuColumnFilter, MenuGroupPanelClearGrouping, MenuColumnRemoveColumn, MenuColumnShowColumn,
        MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnClearSorting, MenuFooterSum,
        MenuFooterAverage, MenuFooterMin, MenuFooterMax, MenuFooterCount, MenuColumnExpressionEditor,
        MenuColumnFilterEditor, CustomFilterDialogCancelButton, CustomFilterDialogEmptyOperator,
        CustomFilterDialogEmptyValue, CustomFilterDialogConditionEQU, CustomFilterDialogConditionNEQ,
        CustomFilterDialogConditionLT, CustomFilterDialogConditionLTE, CustomFilterDialogConditionGT,
        CustomFilterDialogConditionGTE, CustomFilterDialogConditionBlanks, CustomFilterDialogConditionNonBlanks,
        CustomFilterDialogConditionLike, CustomFilterDialogConditionNotLike, CustomFilterDialogFormCaption,
        CustomFilterDialogCaption, CustomFilterDialogRadioAnd, CustomFilterDialogRadioOr,
        CustomFilterDialogOkButton, CustomFilterDialogClearFilter, PopupFilterBlanks, PopupFilterCustom,
        PopupFilterAll, PopupFilterNonBlanks, MenuGroupPanelShow, MenuGroupPanelHide, MenuGroupPanelFullExpand,
        MenuGroupPanelFullCollapse
    }

    public partial class GridLocalizer
    {
        /// <summary>The localizer the grid reads its text from.</summary>
        public static GridLocalizer Active { get; set; } = new GridLocalizer();
        public virtual string GetLocalizedString(GridStringId id) { return id.ToString(); }
    }
}
