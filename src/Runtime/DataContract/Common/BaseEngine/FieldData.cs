using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine
{
    /// <summary>
    /// A field and its answer, as the engine services exchange them.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class FieldData
    {
        [DataMember]
        public BasicFieldDefinition.BasicFieldDefinition BasicFieldDefinition { get; set; }

        [DataMember]
        public BaseAnswerValue Answer { get; set; }
    }
}
