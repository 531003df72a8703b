/*
 * Carries the media read for a media request, each element holding the medium or the error met
 * reading it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    [DataContract(Namespace = "http://www.blaise.com/resource/2013/03")]
    public class MediaResponse : IMediaResponse
    {
        [DataMember]
        public Dictionary<string, MediaResourceElement> Items { get; set; }
    }
}
