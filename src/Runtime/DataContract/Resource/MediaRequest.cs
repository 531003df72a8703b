/*
 * Serializable request for several media of one instrument, in the 2013/03 resource contract;
 * MediaRequest201511 inherits these members and adds a file name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// Asks the media of an instrument, by name and kind.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2013/03")]
    public class MediaRequest : IMediaRequest
    {
        [DataMember]
        public Guid InstrumentId { get; set; }

        [DataMember]
        public string LanguageId { get; set; }

        [DataMember]
        public string ResourceSetName { get; set; }

        /// <summary>
        /// Each entry gives a medium's Id and its MediumType.
        /// </summary>
        [DataMember]
        public IEnumerable<MediaItem> MediaItems { get; set; }
    }
}
