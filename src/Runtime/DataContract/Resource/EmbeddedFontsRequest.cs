using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// Asks the embedded fonts of an instrument, or of the resource file named.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2016/03")]
    public class EmbeddedFontsRequest : IEmbeddedFontsRequest
    {
        [DataMember]
        public Guid InstrumentId { get; set; }

        [DataMember]
        public string FileName { get; set; }
    }
}
