using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition
{
    /// <summary>
    /// How the page treats a field's answers; flags combine.
    /// </summary>
    [Flags]
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum EditMode
    {
        [EnumMember] None = 0,
        [EnumMember] DontClearAnswersOnChange = 1,
        [EnumMember] RerunRuleOnRevisit = 2,
        [EnumMember] ShowDefault = 4,
        [EnumMember] StartDefault = 8
    }
}
