/*
 * Translates the pivot grid's row, filter and data area captions and its total and grand-total
 * labels into Chinese. Every other PivotGridStringId, including the column area, which has no case
 * here, gets the base PivotGridLocalizer text.
 */
using DevExpress.XtraPivotGrid.Localization;

namespace Dalsalia.UI.WinForms4DXperience.Localizer
{
    public class CHXtraPivotGridLocalizer : PivotGridLocalizer
    {
        public override string GetLocalizedString(PivotGridStringId id)
        {
            switch (id)
            {
                case PivotGridStringId.RowArea:
                    return "记录行区";
                case PivotGridStringId.FilterArea:
                    return "过滤字段区";
                case PivotGridStringId.DataArea:
                    return "数值量区";



                case PivotGridStringId.GrandTotal:
                    return "总计";
                case PivotGridStringId.Total:
                    return "合计";
            }

            return base.GetLocalizedString(id);
        }
    }
}
