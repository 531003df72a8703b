using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// Asks the URLs of the media of an instrument, per kind.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2016/03")]
    public class MediaUrlsRequest : IMediaUrlsRequest
    {
        [DataMember]
        public Guid InstrumentId { get; set; }

        [DataMember]
        public string ResourceSetName { get; set; }

        [DataMember]
        public string ResourceLanguageName { get; set; }
    }
}
