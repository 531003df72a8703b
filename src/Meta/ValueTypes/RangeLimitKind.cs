namespace PritaNor.Blaise.Meta.ValueTypes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the kind of limit of a <see cref="NumberRangeValue"/>.
    /// </summary>
    [DataContract]
    public enum RangeLimitKind
    {
        /// <summary>
        /// Indicates a limit is negative infinity
        /// </summary>
        [EnumMember]
        NegativeInfinity = 1, 

        /// <summary>
        /// Indicates a limit is a number
        /// </summary>
        [EnumMember]
        Number = 2, 

        /// <summary>
        /// Indicates a limit is positive infinity
        /// </summary>
        [EnumMember]
        PositiveInfinity = 4
    }
}
