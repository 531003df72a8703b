/*
 * Returns an instrument's media URLs in four dictionaries, one each for the Image, Audio, Video
 * and Document kinds.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// The media URLs of each kind, keyed by medium name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2016/03")]
    public class MediaUrlsResponse
    {
        /// <summary>
        /// Only Image; MediumType kinds such as Text, Speech or Braille have no dictionary here.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> ImageUrls { get; set; }

        [DataMember]
        public Dictionary<string, string> AudioUrls { get; set; }

        [DataMember]
        public Dictionary<string, string> VideoUrls { get; set; }

        [DataMember]
        public Dictionary<string, string> DocumentUrls { get; set; }
    }
}
