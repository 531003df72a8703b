using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.State
{
    /// <summary>
    /// Where an interview's session lives: in the client, in a server session, or in short data
    /// written back on every page.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum SessionMode
    {
        [EnumMember] Client,
        [EnumMember] Session,
        [EnumMember] ShortData
    }
}
