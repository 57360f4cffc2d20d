namespace Dalsalia.Data.Buffers
{
	using System.Collections;
	using Dalsalia.Data.SQL;

	/// <summary>
	/// 定义Getao.Data.Buffers.ModelBuffer数据加载方法。
	/// </summary>
	public class ModelBuffersLoader
	{
		/// <summary>
		/// 向数据库加载数据，根据指定的wc、oc条件。另外，模型类名参数modelClassName应该是Getao.Data.Buffers.ModelBufferConfig4Custom.ModelFullName。
		/// 这个方法供Getao.Data.Buffers.ModelBuffer调用。
		/// </summary>
		/// <param name="modelFullName">要缓存的数据模型的全名称（包含命名空间）。</param>
		/// <param name="wc">where条件。</param>
		/// <param name="oc">Order by条件。</param>
		/// <returns>ArrayList对象。加载结果。</returns>
		public virtual ArrayList LoadBuffers(string modelFullName, SQLWhereCondition wc, SQLOrderByCondition oc)
		{
			// The base loader returns null, not an empty list. Subclasses override it to load
			// data, and callers of the base must handle null.
			return null;
		}
	}
}
