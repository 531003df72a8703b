/*
 * Carries an instrument's style, font definitions and texts together in one response.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    [DataContract(Namespace = "http://www.blaise.com/resource/2013/03")]
    public class ResourceResponse
    {
        /// <summary>
        /// The style, serialized as a string.
        /// </summary>
        [DataMember]
        public string Style { get; set; }

        [DataMember]
        public Dictionary<string, FontDefinitionResourceElement> FontDefinitions { get; set; }

        /// <summary>
        /// Each text element may carry a read error in its Result instead of content.
        /// </summary>
        [DataMember]
        public Dictionary<string, TextResourceElement> Texts { get; set; }
    }
}
