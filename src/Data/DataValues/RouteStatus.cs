using System.Runtime.Serialization;

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// Describes the state of the question during a route evaluation
    /// </summary>
    [DataContract]
    public enum RouteStatus
    {
        /// <summary>
        /// Ask the question.
        /// </summary>
        [EnumMember]
        Ask,

        /// <summary>
        /// Show the value and allow the user to modify it.
        /// </summary>
        [EnumMember]
        Show,

        /// <summary>
        /// Keep the question value.
        /// </summary>
        [EnumMember]
        Keep,

        /// <summary>
        /// Question does not need an answer.
        /// </summary>
        [EnumMember]
        OffRoute
    }

}
