using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// One medium asked for: its name in the resource book and its kind.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2013/03")]
    public class MediaItem
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public MediumType MediumType { get; set; }
    }
}
