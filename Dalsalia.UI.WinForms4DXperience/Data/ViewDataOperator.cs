/*
 * Wraps a ViewDataQueryer so a grid can page through one named model view. Active checks the
 * paging settings and binds the queryer once, then Query turns each request style into a call to
 * QueryModelView. The last where and order conditions and the current page are kept between calls,
 * so page moves and full reloads reuse them, while the queryer fills TotalPage and TotalRow
 * through ref arguments. Paging options must be set before Active, because they are checked only
 * there. Compute hands its request straight to the queryer's ComputeModelView.
 */
using System;
using System.Collections.Generic;
using Dalsalia.Data.SQL;
using System.Data;
using DevExpress.XtraGrid.Columns;

namespace Dalsalia.UI.WinForms4DXperience.Data
{
    public class ViewDataOperator
    {
        #region Mebmers
        /// <summary>
        /// Starts at -1. With paging enabled, Active rejects -1 because it is below 10, so PageSize
        /// has to be assigned before activating.
        /// </summary>
        private int mPageSize = -1;

        /// <summary>
        /// Set once by Active; a non-null value is what blocks a second activation.
        /// </summary>
        private ViewDataQueryer mDataQueryer = null;
        private bool mIsEnablePaging = false;
        private string mModelFullName = String.Empty;
        /// <summary>
        /// 1-based page of the last query; every style except MoveToNextPage resets it to 1.
        /// </summary>
        private int mCurPage = 0;
        /// <summary>
        /// Written by QueryModelView through ref and read by MoveToNextPage to detect running past
        /// the last page.
        /// </summary>
        private int mTotalPage = 0;
        private int mTotalRow = 0;
        /// <summary>
        /// Conditions of the last query, reused by QueryALL and MoveToNextPage, which bring no new
        /// conditions of their own.
        /// </summary>
        private SQLOrderByCondition mLastOrderCondition = null;
        private SQLWhereCondition mLastWhereCondition = null;
        private bool mIsPrepare = false;
        /// <summary>
        /// Re-entry guard: Query returns null while this is true.
        /// </summary>
        private bool mIsQueryWorking = false;

        #endregion

        #region class

        /// <summary>
        /// Tells Query which stored state to change before it queries. With paging off, every style
        /// other than QueryALL stores the given conditions and reloads page 1.
        /// </summary>
        public enum QueryAUTOStyles
        {
            QueryALL,
            ChangeWhereConditions,
            ChangeSortConditions,
            MoveToNextPage,
        }

        #endregion

        #region Propertys

        public bool IsEnablePaging
        {
            get { return mIsEnablePaging; }
            set { mIsEnablePaging = value; }
        }

        public string ModelFullName
        {
            get { return mModelFullName; }
        }

        public int PageSize
        {
            get { return mPageSize; }
            set { mPageSize = value; }
        }

        public int TotalPage
        {
            get { return mTotalPage; }
        }

        public int TotalRow
        {
            get { return mTotalRow; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// 激活当前对象，使用后发挥查询功能
        /// </summary>
        /// <param name="_modelFullName"></param>
        /// <param name="dataQueryer"></param>
        public void Active(string _modelFullName, ViewDataQueryer dataQueryer)
        {
            if (string.IsNullOrEmpty(_modelFullName))
            {
                throw new Exception("设计错误：modelFullName不能为空");
            }

            if (dataQueryer == null)
                throw new Exception("设计错误：ViewDataOperator对象指定的ViewDataQueryer参数不能为NULL。");

            if (mDataQueryer != null)
                throw new Exception("设计错误：ViewDataOperator对象不能重复激活。");

            // The range check runs only with paging on, so with paging off PageSize may stay -1.
            // Example: 5 or 250 throw, while 10 and 200 pass.
            if (mIsEnablePaging)
            {
                if (mPageSize == 0)
                {
                    throw new Exception("设计错误：启用分页的情况下PageSize为0没有意义。");
                }
                else if (mPageSize < 10 || mPageSize > 200)
                {
                    throw new Exception("设计错误：pageSize值不符合规范。（建议范围：10-200）");
                }
            }
            mModelFullName = _modelFullName;
            mDataQueryer = dataQueryer;
            mIsPrepare = true;
        }

        /// <summary>
        /// 查询指定条件的TableDataView数据
        /// </summary>
        /// <param name="wc"></param>
        /// <param name="oc"></param>
        /// <param name="states"></param>
        /// <returns></returns>
        public DataTable Query(SQLWhereCondition wc, SQLOrderByCondition oc, QueryAUTOStyles states = QueryAUTOStyles.ChangeWhereConditions)
        {
            if (!mIsPrepare)
            {
                throw new Exception("设计错误：当前DXGridControl4Paging控件尚未完成Active。");
            }
            if (string.IsNullOrEmpty(mModelFullName))
            {
                throw new Exception("设计错误：查询对象为空。");
            }
            // A nested call made while a query is still running gets null instead of a second
            // query.
            if (mIsQueryWorking)
            {
                return null;
            }

            try
            {
                mIsQueryWorking = true;
                // With paging off the wc and oc arguments are used and stored; QueryALL reloads
                // with the stored conditions and ignores the arguments.
                if (!mIsEnablePaging ||
                    QueryAUTOStyles.QueryALL == states)
                {
                    // The unpaged path always starts from page 1 and passes false as the last
                    // argument, where the paged path passes true.
                    mCurPage = 1;
                    if (QueryAUTOStyles.QueryALL != states)
                    {
                        mLastWhereCondition = wc;
                        mLastOrderCondition = oc;
                    }
                    return mDataQueryer.QueryModelView(mModelFullName, mLastWhereCondition, mLastOrderCondition, mPageSize, mCurPage, ref mTotalPage, ref mTotalRow, false);
                }

                if (QueryAUTOStyles.ChangeWhereConditions == states)
                {
                    mCurPage = 1;
                    mLastOrderCondition = oc;
                    mLastWhereCondition = wc;
                }
                else if (QueryAUTOStyles.ChangeSortConditions == states)
                {
                    mCurPage = 1;
                    // A null wc keeps the stored where condition, so a sort change can be sent
                    // without repeating the filter.
                    if (wc != null && mLastWhereCondition != wc)
                    {
                        mLastWhereCondition = wc;
                    }
                    mLastOrderCondition = oc;
                }
                else if (QueryAUTOStyles.MoveToNextPage == states)
                {
                    // Example: with mTotalPage 3 and mCurPage 3, the page becomes 4 and null is
                    // returned without calling the queryer.
                    ++mCurPage;
                    if (mCurPage > mTotalPage)
                    {
                        //查询越界
                        return null;
                    }
                }

                // Reached by ChangeWhereConditions, ChangeSortConditions and an in-range
                // MoveToNextPage. The queryer refreshes mTotalPage and mTotalRow here for the next
                // page check.
                return mDataQueryer.QueryModelView(mModelFullName, mLastWhereCondition, mLastOrderCondition, mPageSize, mCurPage, ref mTotalPage, ref mTotalRow, true);
            }
            finally
            {
                // Cleared in finally so that a thrown query or an early return never leaves the
                // guard set.
                mIsQueryWorking = false;
            }
        }

        /// <summary>
        /// 计算指定条件的属性行统计结果
        /// </summary>
        /// <param name="wc">查询条件</param>
        /// <param name="summaryColumns">需要统计的列</param>
        /// <returns></returns>
        public Dictionary<string, decimal> Compute(SQLWhereCondition wc, List<GridColumn> summaryColumns)
        {
            // Uses only mDataQueryer and the given wc, so it needs Active to have run first. The
            // stored conditions and paging state play no part.
            return mDataQueryer.ComputeModelView(wc, summaryColumns);
        }
        #endregion
    }
}
