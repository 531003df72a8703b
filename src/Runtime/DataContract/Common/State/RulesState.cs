using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.State
{
    /// <summary>
    /// The part of the interview state the rules service needs.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class RulesState : BaseState
    {
        [DataMember]
        public string RuleSessionId { get; set; }

        [DataMember]
        public SessionMode SessionMode { get; set; }

        [DataMember]
        public string DataEntrySettingsName { get; set; }
    }
}
