/*
 * Carries the same seven members as BaseState, with the same names and namespace, but does not
 * derive from it. A BaseState or its subclasses therefore cannot be passed where this type is
 * expected, and values have to be copied across member by member.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.State
{
    /// <summary>
    /// The part of the interview state the classification lookups need.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ClassificationState
    {
        [DataMember]
        public Guid InstrumentId { get; set; }

        [DataMember]
        public string InstrumentName { get; set; }

        [DataMember]
        public string ServerPark { get; set; }

        [DataMember]
        public string LanguageName { get; set; }

        [DataMember]
        public string ParallelName { get; set; }

        [DataMember]
        public bool IsCati { get; set; }

        [DataMember]
        public bool IsCawi { get; set; }
    }
}
