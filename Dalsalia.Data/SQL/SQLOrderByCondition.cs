/*
 * Collects column names or expressions with sort directions, in the order they were added, and
 * renders them as the body of an SQL ORDER BY clause, quoting plain names in square brackets.
 */
namespace Dalsalia.Data.SQL
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using Dalsalia.GTCore;
    using Dalsalia.GTException;

	/// <summary>
	/// 生成SQL OrderBy子句。
	/// </summary>
	[Serializable]
	public class SQLOrderByCondition
	{
        private List<Condition> list;

        /// <summary>
        /// 生成SQL的Order By（排序）子句。
        /// </summary>
        public SQLOrderByCondition()
        {
            list = new List<Condition>();
        }

		/// <summary>
		/// 添加排序条件。
		/// </summary>
		/// <param name="sName">字段名。可以传递排序计算方法例如：(1+1)等。</param>
		/// <param name="order">排序方式（默认为：Unspecified）。可传递Ascending：从小到大排列。Descending后面添加DESC:从大到小排列。</param>
		public void AppendCondition(string sName, SQLOrderByCondition.SortOrder order = SQLOrderByCondition.SortOrder.Unspecified)
		{
			Condition con;
			con = new Condition();
			con.Name = sName;
			// Unspecified stores an empty direction, which leaves the database's default ascending
			// order.
			switch (order)
			{
				case SQLOrderByCondition.SortOrder.Ascending:
					con.Operation = "ASC";
					break;
				case SQLOrderByCondition.SortOrder.Descending:
					con.Operation = "DESC";
					break;
				case SQLOrderByCondition.SortOrder.Unspecified:
					con.Operation = "";
					break;
			}

			list.Add(con);
		}

		/// <summary>
		/// 生成表示当前排序条件的SQL ORDER BY子句内容。
		/// </summary>
		/// <returns>例如：[Name1] ASC,[Name2] DESC；没有排序条件时返回(SELECT 0)。</returns>
		public string ToSqlString()
		{
			try
			{
				StringBuilder strBuilder = new StringBuilder();
				if (list.Count > 0)
				{
					// Each entry ends with a comma; for A ascending then B unspecified the builder
					// holds "[A] ASC,[B] ,", and the TrimEnd then Trim below yield "[A] ASC,[B]".
					foreach (Condition item in list)
					{
						// Names with both square brackets, or both parentheses, are taken as
						// already quoted or as expressions and emitted unchanged; others are
						// wrapped, so Name becomes [Name] while (1+1) stays (1+1).
						if ((item.Name.Contains("[") && item.Name.Contains("]")) || (item.Name.Contains("(") && item.Name.Contains(")")))
						{
							strBuilder.AppendFormat("{0} {1},", item.Name, item.Operation);
						}
						else
						{
							strBuilder.AppendFormat("[{0}] {1},", item.Name, item.Operation);
						}
					}

					//去掉最近一个“,”的符号。
					return strBuilder.ToString().TrimEnd(',').Trim();
				}
				else
				{
					// (SELECT 0) is a constant sort expression, so callers can always emit ORDER
					// BY, even where SQL Server requires one, without imposing any order.
					return "(SELECT 0)";
				}
			}
			catch (Exception ex)
			{
                throw new Exception("SQLOrderByCondition执行ToSqlString()方法时发生异常。\n" + ex.GetRealException().Message);
			}
		}

		/// <summary>
		/// 清除所有排序条件。
		/// </summary>
		public void Clear()
		{
			list.Clear();
		}

		/// <summary>
		/// 列值排列方式
		/// </summary>
		public enum SortOrder
		{
			/// <summary>
			/// 未指定任何方式
			/// </summary>
			Unspecified = 0,
			/// <summary>
			/// 升序
			/// </summary>
			Ascending = 1,
			/// <summary>
			/// 降序
			/// </summary>
			Descending = 2,
		}
	}
}
