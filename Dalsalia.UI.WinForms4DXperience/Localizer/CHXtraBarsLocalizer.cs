/*
 * Supplies Chinese text for five ribbon toolbar menu strings, covering toolbar position, ribbon
 * minimizing and adding or removing items. Every other BarString id gets the base DevExpress text.
 */
using DevExpress.Utils;
using System.Web.UI;
using DevExpress.XtraBars.Localization;
//
namespace Dalsalia.UI.WinForms4DXperience.Localizer
{
    public class CHXtraBarsLocalizer : BarLocalizer
    {
		public override string GetLocalizedString(BarString id)
		{
			switch (id)
			{
				case BarString.RibbonToolbarAbove:
					return "将工具栏显示到主菜单的顶部";
				case BarString.RibbonToolbarBelow:
					return "将工具栏显示到主菜单的底部";
				case BarString.RibbonToolbarMinimizeRibbon:
					return "最小化主菜单";

				case BarString.RibbonToolbarAddItem:
					return "将此功能添加到工具栏";
				case BarString.RibbonToolbarRemoveItem:
					return "从工具栏移除此功能";
			}
			return base.GetLocalizedString(id);
		}
    }
}
