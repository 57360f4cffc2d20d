namespace Dalsalia.Net.HttpAccess.Enums
{
	/// <summary>
	/// 请求枚举类型
	/// </summary>
	public enum DalsaliaRequestMethod
	{
		/// <summary>
		/// POST
		/// </summary>
		POST,
		/// <summary>
		/// GET
		/// </summary>
		GET,
		/// <summary>
		/// PUT
		/// </summary>
		PUT,
		/// <summary>
		/// DELETE
		/// </summary>
		DELETE
	}
}
