namespace Dalsalia.GTResult
{
    /// <summary>错误类型
    /// </summary>
    public enum ErrorType
    {
        /// <summary>未知错误
        /// </summary>
        UnknowError = 0,
        /// <summary>框架错误
        /// </summary>
        FrameworkError = 1,
        /// <summary>数据错误
        /// </summary>
        Data = 2,
        /// <summary>请求参数错误
        /// </summary>
        RequestPars = 3,
        /// <summary>属性不允许为空
        /// </summary>
        PROPERTY_NOTDBNULL = 110
    }
}
