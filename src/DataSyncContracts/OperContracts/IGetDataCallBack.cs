using DataSyncContracts.DataContracts;
using System.ServiceModel;

namespace DataSyncContracts.OperContracts
{
    /// <summary>
    /// 回调契约
    /// </summary>
    public interface IGetDataCallBack
    {
        /// <summary>
        /// 通知执行结果
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void NotifyExcuteResult(ExcuteResultData excuteResultData);
    }
}
