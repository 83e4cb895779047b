using DataSyncContracts.DataContracts;
using DataSyncErrorInfo;
using DataSyncInternalClient;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace DataSyncInternalClient.Tests
{
    /// <summary>
    /// ClientManager 是静态的，其测试放在同一个类中依次运行
    /// </summary>
    public class ClientManagerTests
    {
        private const string NoServer = "net.tcp://localhost:8799/DataSync";

        private static string NewLog(Action action)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataSync.log");
            int length = File.Exists(path) ? File.ReadAllText(path).Length : 0;
            action();
            return File.ReadAllText(path).Substring(length);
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
            Assert.Same(first, ClientManager.Clients[0]);

            ClientManager.GetClients(null);
            Assert.Empty(ClientManager.Clients);
        }

        [Fact]
        public void SendDataBoolFailsWhereNothingListens()
        {
            ClientManager.GetClients(new List<string> { NoServer });
            ServiceClient client = ClientManager.Clients[0];
            client.LinkState = true;
            bool sent = true;
            string log = NewLog(() => sent = client.SendDataBool(new ClientToServerData { Data = "x" }));
            Assert.False(sent);
            Assert.False(client.LinkState);
            Assert.Contains(SysRunMessage.Remote_Link_Error + "(SendDataBool:)", log);
            ClientManager.GetClients(null);
        }
    }
}
