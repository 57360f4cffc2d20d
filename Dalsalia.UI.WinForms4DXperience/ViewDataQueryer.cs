/*
 * Base class for querying a model view as a DataTable with optional paging and for computing
 * column totals. Both virtual methods return null here, so results come only from an override.
 * EnvParams is a public Hashtable for extra settings.
 */
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Dalsalia.Data;
using Dalsalia.Data.SQL;
using DevExpress.XtraGrid.Columns;

namespace Dalsalia.UI.WinForms4DXperience
{
    public class ViewDataQueryer
    {
        public System.Collections.Hashtable EnvParams = new Hashtable();
        /// <summary>
        /// totalPage and totalRow are ref outputs, and this base version leaves them unchanged.
        /// </summary>
        public virtual DataTable QueryModelView(string modelFullName, SQLWhereCondition wc, SQLOrderByCondition oc, int pageSize, int curPage, ref int totalPage, ref int totalRow, bool isUsePaging)
        {
            return null;
        }
        public virtual Dictionary<string, decimal> ComputeModelView(SQLWhereCondition wc, List<GridColumn> summaryColumns)
        {
            return null;
        }
    }
}
