using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// Represents the services for the Classification Type's Depth.
    /// </summary>
    [DataContract]
    public enum ClassificationDepthKind
    {
        /// <summary>
        /// Value may be completely specified or completely empty; 
        /// any intermediate value results in an error.
        /// </summary>
        [EnumMember]
        Any = 1, 

        /// <summary>
        /// Value must by completely specified to at least a predefined missing value 
        /// or completely unspecified. 
        /// </summary>
        [EnumMember]
        Minimum = 2, 

        /// <summary>
        /// Value must be completely specified to at least a predefined missing value.
        /// </summary>
        [EnumMember]
        Complete = 4 
    }
}
