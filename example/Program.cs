/*
 * Connects to every address given on the command line, waits until each client reports a link,
 * then prints every result the server returns through the callback. Each standard-input line is
 * sent to all clients, with a printout of whether each send succeeded.
 */
using DataSyncContracts.DataContracts;
using DataSyncInternalClient;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Example
{
    /// <summary>
    /// 示例：连接给定地址，发送标准输入的每一行，打印回传结果
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            ClientManager.GetClients(new List<string>(args));
            // TrueForAll is true on an empty list, so with no arguments the wait is skipped.
            while (!ClientManager.Clients.TrueForAll(c => c.LinkState))
            {
                Thread.Sleep(500);
            }
            foreach (ServiceClient client in ClientManager.Clients)
            {
                ((CallbackHandler)client.InnerDuplexChannel.CallbackInstance.GetServiceInstance()).severMessageEvent += r => Console.WriteLine("result: " + r.Result);
            }
            Console.WriteLine("linked");
            string line;
            // ReadLine returns null at end of input, which ends the program.
            while ((line = Console.ReadLine()) != null)
            {
                foreach (ServiceClient client in ClientManager.Clients)
                {
                    Console.WriteLine(client.linkServiceName + " sent: " + client.SendDataBool(new ClientToServerData { Data = line }));
                }
            }
        }
    }
}
