/*
 * Keeps one shared static list of duplex service clients, one per endpoint address, and tries to
 * keep them connected. GetClients reconciles that list against a given set of addresses: it aborts
 * and drops clients whose address is gone and creates clients for new addresses. A timer, started
 * from the static constructor, fires every ten seconds, sends a heartbeat on each client and
 * records whether the client is linked. It replaces any client whose heartbeat fails with a fresh
 * one built from the stored address. Both methods lock on the type, so a reconcile and a heartbeat
 * pass never interleave.
 */
using DataSyncContracts.DataContracts;
using DataSyncContracts.OperContracts;
using DataSyncErrorInfo;
using DataSyncInfoLog;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Timers;

namespace DataSyncInternalClient
{
    public class ClientManager
    {


        private static Timer heartTimer = new Timer();


        private static List<ServiceClient> clients = new List<ServiceClient>();

        static ClientManager()
        {
            // The heartbeat starts before any clients exist, so the first passes only loop over an
            // empty list.
            InitTimer();
        }

        /// <summary>
        /// 客户端
        /// </summary>
        public static List<ServiceClient> Clients
        {
            get { return clients; }
            set { clients = value; }
        }

        /// <summary>
        /// 初始化定时器
        /// </summary>
        public static void InitTimer()
        {
            heartTimer.Elapsed += new ElapsedEventHandler(heartTimer_Elapsed);
            // The interval is in milliseconds: 10 × 1000 = 10000, one pass every ten seconds.
            heartTimer.Interval = 10 * 1000;
            heartTimer.Start();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        static void heartTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (Clients == null)
            {

                return;
            }


            // The timer is stopped during the pass so that heartbeats slowed by network timeouts
            // do not queue more Elapsed events behind the type lock. It is restarted after the
            // loop.
            heartTimer.Stop();
            for (int i = 0; i < Clients.Count; i++)
            {
                try
                {
                    Clients[i].Heart();
                    Clients[i].LinkState = true;
                }
                catch (Exception ex)
                {

                    // The error is logged only when a client goes from linked to unlinked, so a
                    // service that stays down is not logged every ten seconds.
                    if (clients[i].LinkState == true)
                    {
                        LogHelper.Write(LogType.Error, SysRunMessage.Remote_Link_Error + ex.Message);
                    }
                    Clients[i].LinkState = false;
                    // A client still in the Created state never opened a channel, so it has
                    // nothing to abort.
                    if (Clients[i].State != CommunicationState.Created)
                    {
                        Clients[i].Abort();
                    }
                    // The failed client is replaced in the same slot with a new, unopened client
                    // for the same address. Its LinkState starts false until a later heartbeat
                    // succeeds.
                    Clients[i] = AddOneClient(Clients[i].linkServiceName);
                }
            }
            heartTimer.Start();
        }


        /// <summary>
        /// 通过IP 集合获取远程服务
        /// </summary>
        /// <param name="ips"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void GetClients(List<string> ips)
        {
            // A null address list means no services, so the collection is emptied.
            if (ips == null)
            {
                Clients.Clear();
                return;
            }


            if (Clients == null)
            {
                Clients = new List<ServiceClient>();
                for (int i = 0; i < ips.Count; i++)
                {
                    ServiceClient client = AddOneClient(ips[i]);
                    // Null means construction failed and was already reported, so that address is
                    // skipped.
                    if (client != null)
                    {
                        Clients.Add(client);
                    }

                }
                return;
            }

            // Stepping i back after RemoveAt makes sure the element that moved into slot i is
            // checked too. For example, with clients [A,B,C] and ips [A,C], B is removed at i=1, i
            // drops to 0 and becomes 1 again, so C is still examined.
            for (int i = 0; i < Clients.Count; i++)//搜索服务集合中的IP是否存在于IP集合
            {
                bool result = false;
                for (int j = 0; j < ips.Count; j++)
                {

                    if (Clients[i].linkServiceName == ips[j])
                    {
                        result = true;
                        break;
                    }

                }
                if (result == false)
                {
                    if (Clients[i].State != CommunicationState.Created)
                    {
                        Clients[i].Abort();
                    }
                    Clients.RemoveAt(i);
                    i--;
                }


            }

            // Because each new client is added inside this loop, a repeated address in ips finds
            // the client just added, so only one client is created per address.
            for (int i = 0; i < ips.Count; i++)
            {
                bool result = false;
                for (int j = 0; j < Clients.Count; j++)
                {

                    if (Clients[j].linkServiceName == ips[i])
                    {
                        result = true;
                        break;
                    }
                }
                if (result == false)
                {
                    ServiceClient client = AddOneClient(ips[i]);
                    if (client != null)
                    {
                        Clients.Add(client);
                    }
                }
            }

        }



        /// <summary>
        /// 增加一个客户端
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        static ServiceClient AddOneClient(string serviceName)
        {
            ServiceClient client = null;
            try
            {

                // Each client gets its own callback handler. Nothing subscribes to that handler's
                // event here.
                CallbackHandler callback = new CallbackHandler();

                //配置
                NetTcpBinding netBinding = new NetTcpBinding();
                // The net.tcp channel runs without transport or message security.
                netBinding.Security.Mode = SecurityMode.None;
                EndpointAddress address = new EndpointAddress(serviceName);
                client = new ServiceClient(new InstanceContext(callback), netBinding, address);
                client.linkServiceName = serviceName;
                client.Ip = serviceName.Substring(serviceName.IndexOf("//") + 2, serviceName.LastIndexOf(":") - serviceName.IndexOf("//") - 2);
            }
            catch (Exception ex)
            {
                // If the exception happens before the client is constructed, null is returned.
                DataSyncCommon.Util.PrintBug(ex);
            }

            return client;

        }



    }
}
