using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine
{
    /// <summary>
    /// The answer of one property of a field (PROPERTIES block).
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class FieldPropertyData
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public BaseAnswerValue Value { get; set; }
    }

    /// <summary>
    /// A field, its answer and the answers of its properties.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class FieldDataEx : FieldData
    {
        [DataMember]
        public IEnumerable<FieldPropertyData> FieldPropertyValues { get; set; }
    }

    /// <summary>
    /// The fields a client sends with a page request.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class FieldDataExCollection
    {
        [DataMember]
        public List<FieldDataEx> FieldData { get; set; }

        [DataMember]
        public IEnumerable<FieldPropertyDefinition> FieldPropertyDefinitions { get; set; }

        public bool ContainsData
        {
            get { return FieldData != null && FieldData.Count > 0; }
        }
    }
}
