using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// Media, control styles and fonts, each left null when the request did not ask for them.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2016/06")]
    public class MediaControlStyleResponse : IMediaResponse, IEmbeddedFontsResponse
    {
        [DataMember]
        public Dictionary<string, MediaResourceElement> Items { get; set; }

        [DataMember]
        public ControlStyle[] ControlStyles { get; set; }

        [DataMember]
        public Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo> CombinedFonts { get; set; }

        [DataMember]
        public Dictionary<string, EmbeddedFontResourceElement> EmbeddedFonts { get; set; }
    }
}
