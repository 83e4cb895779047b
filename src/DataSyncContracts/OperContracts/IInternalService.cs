using DataSyncContracts.DataContracts;
using System.ServiceModel;

namespace DataSyncContracts.OperContracts
{
    /// <summary>
    /// 内部服务契约，结果经回调返回
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IGetDataCallBack))]
    public interface IInternalService
    {
        /// <summary>
        /// 发送数据
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SendData(ClientToServerData data);

        /// <summary>
        /// 心跳
        /// </summary>
        [OperationContract]
        void Heart();
    }
}
