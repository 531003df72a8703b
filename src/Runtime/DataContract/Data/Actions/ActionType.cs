using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Data.Actions
{
    /// <summary>
    /// The kind of a 2016/06 void response action; the service picks its handler by it.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/data/2016/06")]
    public enum ActionType2
    {
        [EnumMember] SaveData,
        [EnumMember] SaveMultipleData,
        [EnumMember] DeleteData,
        [EnumMember] DeleteAllData,
        [EnumMember] LockData
    }
}
