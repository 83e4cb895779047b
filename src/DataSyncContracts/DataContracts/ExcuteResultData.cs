/*
 * Data contract for the result string the server passes back through NotifyExcuteResult; Result is
 * its only serialized member.
 */
using System.Runtime.Serialization;

namespace DataSyncContracts.DataContracts
{
    /// <summary>
    /// 服务端回传的执行结果
    /// </summary>
    [DataContract]
    public class ExcuteResultData
    {
        private string result;

        /// <summary>
        /// 执行结果
        /// </summary>
        [DataMember]
        public string Result
        {
            get { return result; }
            set { result = value; }
        }
    }
}
