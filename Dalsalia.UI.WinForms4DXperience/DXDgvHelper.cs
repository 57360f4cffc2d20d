/*
 * Gives the cells of every read-only column in a grid view a fixed back colour, leaving editable
 * columns as they are.
 */
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace Dalsalia.UI.WinForms4DXperience
{
    public static class DXDgvHelper
    {
        public static void DrawReadOnlyColumnBackColor(GridView gridView)
        {
            // A null view is ignored rather than throwing.
            if (gridView == null) return;
            foreach (GridColumn gcol in gridView.Columns)
            {
                // Editable columns are not reset, so a colour from an earlier call stays if a
                // column later becomes editable.
                if (gcol.ReadOnly)
                {
                    gcol.AppearanceCell.BackColor = DXUIStyle.PreColor4ReadOnlyLight;
                    gcol.AppearanceCell.Options.UseBackColor = true;
                }
            }
        }
    }
}
