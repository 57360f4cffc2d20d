/*
 * Replaces DevExpress grid text with Chinese strings for the column header menu, the footer
 * summary menu, the custom filter dialog, the filter popup and the group panel menu. Any
 * GridStringId without a case returns the base GridLocalizer text. As with other DevExpress
 * localizers, these strings appear only once an instance is made the active grid localizer.
 */
using DevExpress.Utils;
using System.Web.UI;
using DevExpress.XtraGrid.Localization;
//
namespace Dalsalia.UI.WinForms4DXperience.Localizer
{
	public class CHXtraGridLocalizer : GridLocalizer
    {
		public override string GetLocalizedString(GridStringId id) {
			switch (id) {
				// Column header menu items: best fit, column customization, filter clearing and
				// editing, ungrouping, showing or removing a column, and sorting.
				case GridStringId.MenuColumnBestFitAllColumns	:
					return "自适应宽度（所有列）";
                case GridStringId.MenuColumnBestFit:
                    return "自适应宽度"; 
				case GridStringId.MenuColumnColumnCustomization:
					return "列自定义";
				case GridStringId.MenuColumnClearFilter:
					return "清除过滤条件";
				case GridStringId.MenuColumnFilter :
					return "过滤器";
				case GridStringId.MenuGroupPanelClearGrouping:
					return "撤销分组";
				case GridStringId.MenuColumnRemoveColumn:
					return "移除列";
				case GridStringId.MenuColumnShowColumn:
					return "显示列";
				case GridStringId.MenuColumnSortAscending :
					return "升序排列";
				case GridStringId.MenuColumnSortDescending:
					return "逆序排列";
				case GridStringId.MenuColumnClearSorting :
					return "清除排序条件";
				// Footer summary menu entries for sum, average, minimum, maximum and count.
				case GridStringId.MenuFooterSum:
					return "合计值";
				case GridStringId.MenuFooterAverage :
					return "平均";
				case GridStringId.MenuFooterMin:
					return "最小值";
				case GridStringId.MenuFooterMax:
					return "最大值";
                case GridStringId.MenuFooterCount :
                    return "数量";
				case GridStringId.MenuColumnExpressionEditor:
					return "表达式";

				case GridStringId.MenuColumnFilterEditor:
					return "过滤编辑器";
				// The dialog's cancel button is captioned with the word for close rather than
				// cancel.
				case GridStringId.CustomFilterDialogCancelButton:
					return "关闭";

				// Operator names in the custom filter dialog; Like and NotLike are shown as
				// contains and does not contain.
				case GridStringId.CustomFilterDialogEmptyOperator:
					return "无操作";
				case GridStringId.CustomFilterDialogEmptyValue:
					return "空值";
				case GridStringId.CustomFilterDialogConditionEQU:
					return "等于";
				case GridStringId.CustomFilterDialogConditionNEQ:
					return "不等于";
				case GridStringId.CustomFilterDialogConditionLT:
					return "小于";
				case GridStringId.CustomFilterDialogConditionLTE:
					return "小于或等于";
				case GridStringId.CustomFilterDialogConditionGT:
					return "大于";
				case GridStringId.CustomFilterDialogConditionGTE:
					return "大于或等于";
				case GridStringId.CustomFilterDialogConditionBlanks:
					return "空";
				case GridStringId.CustomFilterDialogConditionNonBlanks:
					return "非空";
				case GridStringId.CustomFilterDialogConditionLike:
					return "包含";
				case GridStringId.CustomFilterDialogConditionNotLike:
					return "不包含";
				case GridStringId.CustomFilterDialogFormCaption:
					return "自定义过滤条件编辑";
				case GridStringId.CustomFilterDialogCaption:
					return "自定义过滤";
				case GridStringId.CustomFilterDialogRadioAnd:
					return "与";
				case GridStringId.CustomFilterDialogRadioOr:
					return "或";
				case GridStringId.CustomFilterDialogOkButton:
					return "过滤";
				// Shares its text with MenuColumnClearFilter, so a wording change has to be made
				// in both cases.
				case GridStringId.CustomFilterDialogClearFilter:
					return "清除过滤条件";

				// Filter popup entries. Blank and non-blank repeat the dialog's words in separate
				// cases, so changing one pair leaves the other unchanged.
				case GridStringId.PopupFilterBlanks:
					return "空";
				case GridStringId.PopupFilterCustom:
					return "自定义";
				case GridStringId.PopupFilterAll:
					return "全部";
				case GridStringId.PopupFilterNonBlanks:
					return "非空";

				// Group panel menu: show or hide the grouping area, and expand or collapse all
				// groups.
				case GridStringId.MenuGroupPanelShow:
					return "显示“分组”区";
				case GridStringId.MenuGroupPanelHide:
					return "隐藏“分组”区";
				case GridStringId.MenuGroupPanelFullExpand:
					return "全部展开";
				case GridStringId.MenuGroupPanelFullCollapse :
					return "全部折叠";
			}

			return base.GetLocalizedString(id);
		}
    }
}
