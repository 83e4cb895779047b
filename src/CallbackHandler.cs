/*
 * Receives execution results the remote service pushes back over the duplex callback and raises
 * them to subscribers of the event; with no subscriber, a result is dropped.
 */
using DataSyncContracts.DataContracts;
using DataSyncContracts.OperContracts;

namespace DataSyncInternalClient
{
    /// <summary>
    /// 回调处理类
    /// </summary>
    public class CallbackHandler : IGetDataCallBack
    {

        public delegate void ServerMessageHandle(ExcuteResultData ServereBackData);

        public event ServerMessageHandle severMessageEvent;

        public void NotifyExcuteResult(ExcuteResultData excuteResultData)
        {

            if (severMessageEvent != null)
                severMessageEvent(excuteResultData);

        }
       

    }
}
