using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// Asks media together with control styles and, when wanted, the combined and embedded fonts.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2016/06")]
    public class MediaControlStyleRequest : MediaRequest201511, IEmbeddedFontsRequest
    {
        [DataMember]
        public string StyleName { get; set; }

        [DataMember]
        public IEnumerable<string> ControlStyleNames { get; set; }

        [DataMember]
        public bool IncludeCombinedFonts { get; set; }

        [DataMember]
        public bool IncludeEmbeddedFonts { get; set; }
    }
}
