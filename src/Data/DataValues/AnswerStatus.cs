using System.Runtime.Serialization;

namespace PritaNor.Blaise.Data.DataValues
{
    /// <summary>
    /// Describes whether a question has been completed by the user
    /// </summary>
    [DataContract]
    public enum AnswerStatus
    {
        /// <summary>
        /// A response is missing.
        /// </summary>
        [EnumMember]
        Empty = 0,

        /// <summary>
        /// A response is present.
        /// </summary>
        [EnumMember]
        Response = 1,

        /// <summary>
        /// A special answer is present.
        /// </summary>
        [EnumMember]
        SpecialAnswer = 2,

        /// <summary>
        /// A block holds an invalid answer (the data record's block status; no value reports it).
        /// </summary>
        Invalid = 3,
    }
}
