/*
 * Appends timestamped text and exception details to a log file for each day under the application
 * directory. It also finds the innermost cause of an exception and throws a chosen exception type
 * when a condition holds. Logging passes every writer through one lock and swallows its own
 * failures, so it can be called from error handlers.
 */
using System;
using System.IO;

namespace Dalsalia.GTException
{
    /// <summary>异常助手
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>日志文件（程序目录下 Logs\yyyyMMdd.log）
        /// </summary>
        private static string LogFilePath
        {
            // Worked out again on every write, so a write after midnight goes to the next day's
            // file with no extra step.
            get { return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs"), DateTime.Now.ToString("yyyyMMdd") + ".log"); }
        }

        /// <summary>
        /// Guards both creating the directory and appending, so concurrent writers in this process
        /// don't collide on the same file.
        /// </summary>
        private static readonly object mLogLock = new object();

        /// <summary>取得最内层的真实异常，不返回null
        /// </summary>
        public static Exception GetRealException(this Exception ex)
        {
            // A null argument is replaced by a new Exception, so the result is never null.
            Exception real = ex ?? new Exception();
            // Follows InnerException to the end of the chain, and an exception with no inner
            // exception returns itself.
            while (real.InnerException != null)
            {
                real = real.InnerException;
            }
            return real;
        }

        /// <summary>记录异常
        /// </summary>
        public static void RecordException(Exception ex, string description)
        {
            RecordLogText(description + "：" + (ex == null ? "" : ex.ToString()));
        }

        /// <summary>记录日志文本，自身不抛出异常
        /// </summary>
        public static void RecordLogText(string text)
        {
            try
            {
                lock (mLogLock)
                {
                    string path = LogFilePath;
                    // Needed before the first write of the day; if the folder already exists,
                    // nothing happens.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
                }
            }
            catch
            {
            }
        }

        /// <summary>条件成立时抛出T类型异常
        /// </summary>
        public static void TrueThrow<T>(bool condition, string format, params object[] args) where T : Exception
        {
            if (condition)
            {
                // Without args the format is used as it is, so braces in a plain message cause no
                // FormatException; with args, "id {0}" and 5 gives "id 5".
                string message = args == null || args.Length == 0 ? format : string.Format(format ?? "", args);
                // T needs a public constructor that takes one string; if it has none, Activator
                // throws its own exception instead of T.
                throw (T)Activator.CreateInstance(typeof(T), message);
            }
        }
    }
}
