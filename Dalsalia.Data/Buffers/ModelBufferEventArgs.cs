namespace Dalsalia.Data.Buffers
{
	using System;

	/// <summary>
	/// 包含有数据缓存事件的基类。
	/// </summary>
	public class ModelBufferEventArgs : System.EventArgs
	{
	}

	/// <summary>
	/// 清除数据缓存时的事件参数。
	/// </summary>
	public class ModelBuffer4ClearBuffersEventArgs : ModelBufferEventArgs
	{
        /// <summary>
        /// 数据模型的全名称（包含命名空间）。
        /// </summary>
        public string ModelFullName;

        /// <summary>
        /// 初始化类的新实例。
        /// </summary>
        /// <param name="modelFullName">数据模型的全名称（包含命名空间）。</param>
        public ModelBuffer4ClearBuffersEventArgs(string modelFullName)
		{
			// A public writable field, so handlers can change it after construction.
			this.ModelFullName = modelFullName;
		}
	}
}
