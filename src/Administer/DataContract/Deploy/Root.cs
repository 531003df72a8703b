/*
 * Serializable record of a named root with location, website id and name, port and binding; Port
 * is a string here, unlike the int ports elsewhere.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [DataContract(Namespace = "http://www.contracts.example/deploy/2013/12")]
    public class Root
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Location { get; set; }

        [DataMember]
        public int WebsiteId { get; set; }

        [DataMember]
        public string WebsiteName { get; set; }

        [DataMember]
        public string Port { get; set; }

        [DataMember]
        public string Binding { get; set; }
    }
}
