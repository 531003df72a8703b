using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.State
{
    /// <summary>
    /// The part of the interview state the data service needs: which record of which instrument.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class DataState : BaseState
    {
        [DataMember]
        public string RuleSessionId { get; set; }

        [DataMember]
        public int? FormID { get; set; }
    }
}
