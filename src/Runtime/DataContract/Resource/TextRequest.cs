using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// Asks texts by name; each name gives the language to read it in, or none for LanguageId.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2013/03")]
    public class TextRequest
    {
        [DataMember]
        public Guid InstrumentId { get; set; }

        [DataMember]
        public string LanguageId { get; set; }

        [DataMember]
        public string ResourceSetName { get; set; }

        [DataMember]
        public Dictionary<string, string> TextNames { get; set; }
    }
}
