using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine
{
    /// <summary>
    /// The state of one check of a record: its value, whether it is suppressed and how hard it is.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class CheckValue
    {
        [DataMember]
        public bool Value { get; set; }

        [DataMember]
        public bool IsSuppressed { get; set; }

        [DataMember]
        public CheckSeverity Kind { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class CheckData
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CheckValue Value { get; set; }
    }

    /// <summary>
    /// One record of a query: the answers in column order.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class DataRow
    {
        [DataMember]
        public List<BaseAnswerValue> DataValues { get; set; }
    }
}
