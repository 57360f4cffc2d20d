/*
 * Carries the outcome of an operation: either success with an optional data payload, or failure
 * with an error type, title and explanation. Each constructor sets only its own side. A failure
 * result keeps Succeed false and Data null. A success result keeps ErrorType at its zero value,
 * UnknowError, and leaves the title and explanation null.
 */
using System;

namespace Dalsalia.GTResult
{
    /// <summary>操作结果
    /// </summary>
    [Serializable]
    public class Result
    {
        /// <summary>失败结果
        /// </summary>
        public Result(ErrorType errorType, string errorTitle, string errorExplanation)
        {
            ErrorType = errorType;
            ErrorTitle = errorTitle;
            ErrorExplanation = errorExplanation;
        }

        /// <summary>成功结果，携带数据
        /// </summary>
        public Result(object data)
        {
            // Succeed becomes true only here, because the failure constructor never sets it.
            Succeed = true;
            Data = data;
        }

        /// <summary>是否成功
        /// </summary>
        public bool Succeed { get; private set; }

        /// <summary>数据
        /// </summary>
        public object Data { get; private set; }

        /// <summary>错误类型
        /// </summary>
        public ErrorType ErrorType { get; private set; }

        /// <summary>错误标题
        /// </summary>
        public string ErrorTitle { get; private set; }

        /// <summary>错误说明
        /// </summary>
        public string ErrorExplanation { get; private set; }
    }

    /// <summary>常用结果
    /// </summary>
    public static class Results
    {
        /// <summary>成功（无数据）
        /// </summary>
        public static readonly Result Succeed = new Result(null);
    }
}
