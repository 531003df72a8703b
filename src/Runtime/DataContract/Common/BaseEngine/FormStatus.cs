using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine
{
    /// <summary>
    /// The state of the record a client sends or gets: whether it was there, is new, changed,
    /// completed or posted.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum FormStatus
    {
        [EnumMember] Unknown,
        [EnumMember] Available,
        [EnumMember] AlreadyExists,
        [EnumMember] Missing,
        [EnumMember] InvalidForAction,
        [EnumMember] Changed,
        [EnumMember] Completed,
        [EnumMember] Posted
    }

    /// <summary>
    /// How far a record has been checked; the names are those of the engine's validation status,
    /// so the two convert by name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum ValidationStatus
    {
        [EnumMember] NotChecked,
        [EnumMember] Clean,
        [EnumMember] Suspect,
        [EnumMember] Dirty
    }
}
