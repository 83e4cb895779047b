// 替身：代替另一个程序 DataSync 服务端，只供本库运行与测试。
using DataSyncContracts.DataContracts;
using DataSyncContracts.OperContracts;
using System;
using System.ServiceModel;
using System.Threading;

namespace DataSyncServer
{
    /// <summary>
    /// 服务端替身：心跳应答，收到数据后经回调返回结果
    /// </summary>
    public class InternalService : IInternalService
    {
        public void SendData(ClientToServerData data)
        {
            Console.WriteLine(data.Data);
            OperationContext.Current.GetCallbackChannel<IGetDataCallBack>().NotifyExcuteResult(new ExcuteResultData { Result = "已执行：" + data.Data });
        }

        public void Heart()
        {
        }

        /// <summary>
        /// 在给定地址打开服务
        /// </summary>
        public static ServiceHost Open(string address)
        {
            NetTcpBinding netBinding = new NetTcpBinding();
            netBinding.Security.Mode = SecurityMode.None;
            ServiceHost host = new ServiceHost(typeof(InternalService));
            host.AddServiceEndpoint(typeof(IInternalService), netBinding, address);
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            Open(args[0]);
            Console.WriteLine("listening at " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
