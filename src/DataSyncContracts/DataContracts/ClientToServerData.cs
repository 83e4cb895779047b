/*
 * Data contract carrying one string from client to server; Data is its only serialized member.
 */
using System.Runtime.Serialization;

namespace DataSyncContracts.DataContracts
{
    /// <summary>
    /// 客户端发往服务端的数据
    /// </summary>
    [DataContract]
    public class ClientToServerData
    {
        private string data;

        /// <summary>
        /// 发送的数据
        /// </summary>
        [DataMember]
        public string Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
