using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// Direction of navigation through the interview.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/06")]
    public enum NavigationDirection
    {
        /// <summary>
        /// The first member has ordinal 0, so a default or unset value reads as Neutral. Keep it
        /// first.
        /// </summary>
        [EnumMember]
        Neutral,
        /// <summary>
        /// EnumMember without a Value serializes by member name. Renaming any member breaks peers
        /// using this contract namespace.
        /// </summary>
        [EnumMember]
        Forward,
        [EnumMember]
        Backward
    }
}
