/*
 * Serializable enum that names which of the three reference kinds an ObjectReference is.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.References
{
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum ObjectKind
    {
        [EnumMember]
        Field,
        [EnumMember]
        Category,
        [EnumMember]
        SpecialAnswer
    }
}
