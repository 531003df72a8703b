/*
 * Role contract in the later namespace that adds a Binding to the name and port.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [DataContract(Namespace = "http://www.contracts.example/deploy/2014/12")]
    public class RoleInfo2 : IRoleInfo, IHasBinding
    {
        public RoleInfo2()
        {

        }

        public RoleInfo2(IRoleInfo clone)
        {
            this.Name = clone.Name;
            this.Port = clone.Port;
            // Unlike EndPointInfo2, no "http" default is set: a source without a binding leaves
            // Binding null.
            if (clone is IHasBinding)
            {
                this.Binding = (clone as IHasBinding).Binding;
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Port { get; set; }

        [DataMember]
        public string Binding { get; set; }
    }
}
