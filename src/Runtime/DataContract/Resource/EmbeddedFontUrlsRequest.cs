/*
 * Serializable request whose only data member is an instrument id.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    [DataContract(Namespace = "http://www.blaise.com/resource/2016/03")]
    public class EmbeddedFontUrlsRequest : IEmbeddedFontUrlsRequest
    {
        /// <summary>
        /// An unset Guid serializes as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid InstrumentId { get; set; }
    }
}
