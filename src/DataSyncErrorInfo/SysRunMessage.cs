namespace DataSyncErrorInfo
{
    /// <summary>
    /// 系统运行信息
    /// </summary>
    public class SysRunMessage
    {
        /// <summary>
        /// 远程服务连接异常
        /// </summary>
        public const string Remote_Link_Error = "远程服务连接异常：";
    }
}
