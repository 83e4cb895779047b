/*
 * Tests the static ClientManager against net.tcp endpoints, some served by the stub
 * InternalService host, and NoServer, where no test opens a host. They check that Clients tracks
 * the address list, that a failed send clears LinkState and logs, that a failed client is replaced
 * and links once a server appears, that data returns through the callback, and that a closed host
 * is logged. Every test calls GetClients first, and each uses its own ports so hosts do not
 * collide.
 */
using DataSyncContracts.DataContracts;
using DataSyncErrorInfo;
using DataSyncInternalClient;
using DataSyncServer;
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Xunit;

namespace DataSyncInternalClient.Tests
{
    /// <summary>
    /// ClientManager 是静态的，其测试放在同一个类中依次运行
    /// </summary>
    public class ClientManagerTests
    {
        private const string NoServer = "net.tcp://localhost:8799/DataSync";

        /// <summary>
        /// Returns only the log text written while action runs by cutting off the length the file
        /// had before it.
        /// </summary>
        private static string NewLog(Action action)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataSync.log");
            int length = File.Exists(path) ? File.ReadAllText(path).Length : 0;
            action();
            return File.ReadAllText(path).Substring(length);
        }

        /// <summary>
        /// Polls every 200 ms until the condition holds or the deadline passes, then asserts it
        /// once more.
        /// </summary>
        private static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(200);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Opens a stub host, makes it ClientManager's only address and waits up to 25 seconds for
        /// the link; the host is returned so a test can close it.
        /// </summary>
        private static ServiceHost Link(string address)
        {
            ServiceHost host = InternalService.Open(address);
            ClientManager.GetClients(new List<string> { address });
            WaitFor(() => ClientManager.Clients[0].LinkState, 25);
            return host;
        }

        [Fact]
        public void GetClientsKeepsClientsInStepWithAddresses()
        {
            string a = "net.tcp://localhost:8733/DataSync", b = "net.tcp://127.0.0.1:8734/DataSync";
            ClientManager.GetClients(new List<string> { a, b });
            ServiceClient first = ClientManager.Clients[0];
            Assert.Equal(a, first.linkServiceName);
            Assert.Equal("localhost", first.Ip);
            Assert.Equal("127.0.0.1", ClientManager.Clients[1].Ip);

            ClientManager.GetClients(new List<string> { a, NoServer });
            Assert.Equal(new[] { a, NoServer }, ClientManager.Clients.ConvertAll(c => c.linkServiceName));
            // The client for an unchanged address is kept, not recreated.
            Assert.Same(first, ClientManager.Clients[0]);

            // An address that is not a valid URI is dropped.
            ClientManager.GetClients(new List<string> { a, "malformed" });
            Assert.Equal(new[] { a }, ClientManager.Clients.ConvertAll(c => c.linkServiceName));

            ClientManager.GetClients(null);
            Assert.Empty(ClientManager.Clients);
        }

        [Fact]
        public void SendDataBoolFailsWhereNothingListens()
        {
            ClientManager.GetClients(new List<string> { NoServer });
            ServiceClient client = ClientManager.Clients[0];
            // Forcing LinkState true lets the next asserts prove the failed send resets it.
            client.LinkState = true;
            bool sent = true;
            string log = NewLog(() => sent = client.SendDataBool(new ClientToServerData { Data = "x" }));
            Assert.False(sent);
            Assert.False(client.LinkState);
            Assert.Contains(SysRunMessage.Remote_Link_Error + "(SendDataBool:)", log);
            ClientManager.GetClients(null);
        }

        [Fact]
        public void HeartbeatReplacesFailedClientThenLinks()
        {
            string address = "net.tcp://localhost:8735/DataSync";
            ClientManager.GetClients(new List<string> { address });
            ServiceClient first = ClientManager.Clients[0];
            // First waits for the unlinked client to be replaced by a new instance, then opens a
            // server and expects a later client to link.
            WaitFor(() => ClientManager.Clients[0] != first, 25);
            InternalService.Open(address);
            WaitFor(() => ClientManager.Clients[0].LinkState, 35);
        }

        [Fact]
        public void SentDataComesBackAsResult()
        {
            Link("net.tcp://localhost:8736/DataSync");
            ServiceClient client = ClientManager.Clients[0];
            string result = null;
            ((CallbackHandler)client.InnerDuplexChannel.CallbackInstance.GetServiceInstance()).severMessageEvent += r => result = r.Result;
            // SendData is one-way, so true only means the call went out; the result arrives later
            // through the callback event, hence the wait.
            Assert.True(client.SendDataBool(new ClientToServerData { Data = "hello" }));
            WaitFor(() => result != null, 10);
            Assert.Contains("hello", result);
        }

        [Fact]
        public void HeartbeatLogsLostLink()
        {
            ServiceHost host = Link("net.tcp://localhost:8737/DataSync");
            ServiceClient client = ClientManager.Clients[0];
            string log = NewLog(() =>
            {
                // Closing the host must make the client drop its link within 100 seconds and log
                // the remote-link error.
                host.Close();
                WaitFor(() => !client.LinkState, 100);
            });
            Assert.Contains(SysRunMessage.Remote_Link_Error, log);
        }
    }
}
