using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition
{
    /// <summary>
    /// The type of a field. The first members carry the names of the value types, so a type
    /// converts to and from the engine's data type by name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum FieldDefinitionType
    {
        [EnumMember] String,
        [EnumMember] Real,
        [EnumMember] Date,
        [EnumMember] Time,
        [EnumMember] Enumeration,
        [EnumMember] Classification,
        [EnumMember] Set,
        [EnumMember] Integer,
        [EnumMember] Decimal,
        [EnumMember] Double,
        [EnumMember] Boolean,
        [EnumMember] ExternalObject,
        [EnumMember] YearMonthDay,
        [EnumMember] YearsMonthsDays,
        [EnumMember] ULong
    }
}
