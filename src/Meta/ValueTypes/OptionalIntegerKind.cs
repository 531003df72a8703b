using System.Runtime.Serialization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// Represents the various kinds of values of <see cref="IOptionalInteger"/>.
    /// </summary>
    [DataContract]
    public enum OptionalIntegerKind
    {
        /// <summary>
        /// The variable is assigned a numerical value.
        /// </summary>
        [EnumMember]
        Number = 0,

        /// <summary>
        /// The variable is assigned the special value of unspecified.
        /// </summary>
        [EnumMember]
        Unspecified = 1
    }
}
