namespace Dalsalia.Data.Buffers
{
	using System.Data.SqlClient;
	using Dalsalia.Data.SQL;

	/// <summary>
	/// 定义模型缓存的配置信息。
	/// </summary>
	public class ModelBufferConfig
	{
		private string mModelFullName;
		/// <summary>
		/// 获取数据模型的全名称（包含命名空间）
		/// </summary>
		public string ModelFullName
		{
			get { return mModelFullName; }
		}

		/// <summary>
		/// 初始化类的新实例。
		/// </summary>
		/// <param name="modelFullName">数据模型的全名称（包含命名空间）。</param> 
		public ModelBufferConfig(string modelFullName)
		{ 
			// The name is stored as given, with no check for null or empty.
			mModelFullName = modelFullName;
		}
	}

	/// <summary>
	/// 定义模型缓存的配置信息（自主实现数据加载）。
	/// <para>调用ModelBuffer的LoadData()方法时，将调用ModelBuffersLoader.LoadBuffers()方法，直接返回一个ArrayList数据结果。</para>
	/// </summary>
	public class ModelBufferConfig4Custom : ModelBufferConfig
	{
		/// <summary>
		/// 初始化类的新实例。
		/// </summary>
		/// <param name="modelFullName">要缓存的数据模型的全名称（包含命名空间）。</param>
		
		public ModelBufferConfig4Custom(string modelFullName)
			: base(modelFullName)
		{ 
		}
	}

	/// <summary>
	/// 定义模型缓存的配置信息（模型的字段属性作为Key的HashTable缓存）。
	/// </summary>
	public class ModelBufferConfig4Hashtable : ModelBufferConfig
	{
		/// <summary>
		/// 用于生成数据缓存的where条件。
		/// </summary>
		private SQLWhereCondition mSQL_WC;

		/// <summary>
		///  用于生成数据缓存的Order by条件。
		/// </summary>
		private SQLOrderByCondition mSQL_OC;

		/// <summary>
		/// 对象的字段属性名称。该属性用于作为HashTable关键字信息。
		/// 例如：对OwnerTable计划造价缓存，需要根据PK关键字段进行匹配，那么，平方米造价、合计 等等，统一的关键字应该是PK关键字信息。
		/// 所以，值“PK”应该被传递到mProperty4HashKey字段上。
		/// 以上说明以缓存OwnerTable计划造价为例。
		/// </summary> 
		private string mProperty4HashKey;

		/// <summary>
		/// 获取用于生成数据缓存的where条件。
		/// </summary>
		public SQLWhereCondition SQL_WC
		{
			get { return mSQL_WC; }
		}

		/// <summary>
		/// 获取用于生成数据缓存的Order by条件。
		/// </summary>
		public SQLOrderByCondition SQL_OC
		{
			get { return mSQL_OC; }
		}

		/// <summary>
		/// 获取对象的字段属性名称。该属性用于作为HashTable关键字信息。
		/// </summary>
		public string KeyPropertyName
		{
			get { return mProperty4HashKey; }
		}

		/// <summary>
		/// 初始化类的新实例。
		/// </summary>
		/// <param name="modelFullName">数据模型的全名称（包含命名空间）。</param>
		/// <param name="keyPropertyName">对象的字段属性名称。该属性用于作为HashTable关键字信息。</param>
		/// <param name="wc">用于生成数据缓存的where条件。null表示不限制条件。</param>
		/// <param name="oc">用于生成数据缓存的Order by条件。</param> 
		public ModelBufferConfig4Hashtable(string modelFullName, string keyPropertyName, SQLWhereCondition wc, SQLOrderByCondition oc)
			: base(modelFullName)
		{
            //设置查询条件
            this.mSQL_WC = wc;
            // A null where condition is replaced with an empty one, so SQL_WC is never null.
            // SQL_OC, by contrast, stays null if null was passed.
            if (this.mSQL_WC == null)
            {
                this.mSQL_WC = new SQLWhereCondition();
            }

            //设置排序条件
			this.mSQL_OC = oc;
			// The key property name is stored without checking that the model has such a property.
			this.mProperty4HashKey = keyPropertyName;
		}
	}
}
