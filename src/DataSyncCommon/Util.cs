/*
 * Writes an exception's full text, including type and stack trace, to the shared log as an Error
 * line.
 */
using DataSyncInfoLog;
using System;

namespace DataSyncCommon
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public class Util
    {
        /// <summary>
        /// 记录异常
        /// </summary>
        public static void PrintBug(Exception ex)
        {
            LogHelper.Write(LogType.Error, ex.ToString());
        }
    }
}
