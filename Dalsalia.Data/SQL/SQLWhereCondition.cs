namespace Dalsalia.Data.SQL
{
	using System;

	/// <summary>
	/// 生成SQL Where子句的查询条件，由调用方的加载器与查询器解释。
	/// </summary>
	[Serializable]
	public class SQLWhereCondition
	{
	}
}
