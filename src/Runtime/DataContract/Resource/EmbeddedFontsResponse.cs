/*
 * Serializable response carrying the embedded fonts in a dictionary keyed by string, as
 * IEmbeddedFontsResponse requires.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    [DataContract(Namespace = "http://www.blaise.com/resource/2016/03")]
    public class EmbeddedFontsResponse : IEmbeddedFontsResponse
    {
        [DataMember]
        public Dictionary<string, EmbeddedFontResourceElement> EmbeddedFonts { get; set; }
    }
}
