/*
 * Appends lines to DataSync.log in the application base directory. Each line holds the local time,
 * the log type's enum name and the message, and one static lock serializes writers within the
 * process.
 */
using System;
using System.IO;

namespace DataSyncInfoLog
{
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LogType
    {
        Error
    }

    /// <summary>
    /// 日志帮助类
    /// </summary>
    public class LogHelper
    {
        private static readonly object locker = new object();

        /// <summary>
        /// 在程序目录下的日志文件中追加一行
        /// </summary>
        public static void Write(LogType type, string message)
        {
            // Without the lock, concurrent calls in this process could interleave on the shared
            // file.
            lock (locker)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataSync.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + type + " " + message + Environment.NewLine);
            }
        }
    }
}
