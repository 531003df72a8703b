/*
 * Serializable endpoint description with a name, address, server name and port; the copy
 * constructor turns any IEndPointInfo into this contract type.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [DataContract(Namespace = "http://www.contracts.example/deploy/2013/03")]
    public class EndPointInfo : IEndPointInfo
    {
        public EndPointInfo()
        {

        }

        /// <summary>
        /// Copies field by field, sharing the source's Uri; a null clone throws
        /// NullReferenceException on the first read.
        /// </summary>
        public EndPointInfo(IEndPointInfo clone)
        {
            this.Name = clone.Name;
            this.Address = clone.Address;
            this.ServerName = clone.ServerName;
            this.Port = clone.Port;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Uri Address { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public int Port { get; set; }
    }
}
