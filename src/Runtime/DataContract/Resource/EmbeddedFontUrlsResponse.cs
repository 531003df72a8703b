using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// The URLs of the embedded fonts, keyed by font name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2016/03")]
    public class EmbeddedFontUrlsResponse
    {
        [DataMember]
        public Dictionary<string, string> EmbeddedFontUrls { get; set; }
    }
}
