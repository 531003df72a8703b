/*
 * Serializable description of an instrument, giving its name, id, server park, status, install
 * date and download type, carried by the instrument upload and download messages.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [DataContract(Namespace = "http://www.contracts.example/deploy/2013/03")]
    public class InstrumentMeta
    {
        [DataMember]
        public string InstrumentName { get; set; }

        [DataMember]
        public string InstrumentId { get; set; }

        [DataMember]
        public string ServerPark { get; set; }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public DateTime InstallDate { get; set; }

        [DataMember]
        public string DownloadType { get; set; }
    }
}
