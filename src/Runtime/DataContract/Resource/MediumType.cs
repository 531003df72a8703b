using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// The kind of a medium asked from, or given by, the resource service.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2013/03")]
    public enum MediumType
    {
        [EnumMember]
        Image,
        [EnumMember]
        Audio,
        [EnumMember]
        Video,
        [EnumMember]
        Document,
        // The presentation media the services convert to and from the layout ones.
        [EnumMember]
        Default,
        [EnumMember]
        Text,
        [EnumMember]
        Speech,
        [EnumMember]
        Braille,
    }
}
