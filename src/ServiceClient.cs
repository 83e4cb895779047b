/*
 * A duplex client for the internal service that remembers the endpoint address it was built from,
 * the host part of that address, and a link flag. SendDataBool turns any send exception into a
 * false return, clears the link flag and logs the error. Heart lets exceptions propagate, so the
 * heartbeat loop in ClientManager can detect a dead link and rebuild the client.
 */
using DataSyncContracts.DataContracts;
using DataSyncContracts.OperContracts;
using DataSyncErrorInfo;
using DataSyncInfoLog;
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Timers;
using DataSyncCommon;

namespace DataSyncInternalClient
{
    public class ServiceClient : DuplexClientBase<IInternalService>
    {
        /// <summary>
        /// The full endpoint address, which ClientManager compares against its address list.
        /// </summary>
        private string serviceName;

        public string linkServiceName
        {
            get { return serviceName; }
            set { serviceName = value; }
        }

        private string ip;

        public string Ip
        {
            get { return ip; }
            set { ip = value; }
        }
        /// <summary>
        /// False until the first successful heartbeat. It is cleared by failed heartbeats and
        /// failed sends.
        /// </summary>
        private bool linkState = false;

        public bool LinkState
        {
            get { return linkState; }
            set { linkState = value; }
        }

        int count = 0;
        public ServiceClient(InstanceContext callback, Binding binding, EndpointAddress address) : base(callback, binding, address)
        {

        }

        /// <summary>
        /// This constructor creates its own callback handler instead of taking one from the caller.
        /// </summary>
        public ServiceClient(Binding binding, EndpointAddress address)
            : base(new InstanceContext(new CallbackHandler()), binding, address)
        {

        }

        public bool SendDataBool(ClientToServerData data)
        {
            bool result = true;
            try
            {
                Channel.SendData(data);
            }
            catch (Exception ex)
            {
                result = false;
                // Clearing the flag here means a later failing heartbeat will not log the link
                // error a second time.
                LinkState = false;
                LogHelper.Write(LogType.Error, SysRunMessage.Remote_Link_Error + "(SendDataBool:)" + ex.Message + "-" + ex.StackTrace);
            }
            return result;
        }
        public void Heart()
        {

            // No catch here, so the caller sees the failure.
            Channel.Heart();

        }

    }
}
