/*
 * Endpoint contract in the later namespace that adds a Binding string to the fields EndPointInfo
 * carries, so endpoints can say which scheme they use.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [DataContract(Namespace = "http://www.contracts.example/deploy/2014/12")]
    public class EndPointInfo2 : IEndPointInfo, IHasBinding
    {
        public EndPointInfo2()
        {

        }

        public EndPointInfo2(IEndPointInfo clone)
        {
            this.Name = clone.Name;
            this.Address = clone.Address;
            this.ServerName = clone.ServerName;
            this.Port = clone.Port;
            // A source that carries a binding passes it on as is, even when null or blank; any
            // other source, such as an EndPointInfo, gets "http".
            if (clone is IHasBinding)
            {
                this.Binding = (clone as IHasBinding).Binding;
            }
            else
            {
                this.Binding = "http";
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Uri Address { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public int Port { get; set; }

        [DataMember]
        public string Binding { get; set; }
    }
}
