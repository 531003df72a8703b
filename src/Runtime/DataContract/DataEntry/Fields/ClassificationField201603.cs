using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
    /// <summary>
    /// DataContract of a Blaise Field with a CLASSIFICATION type.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class ClassificationField201603 : BaseField201603, IClassificationField
    {
        /// <summary>
        /// The type of field of a ClassificationField request.
        /// </summary>
        public override FieldDefinitionType FieldType { get { return FieldDefinitionType.Classification; } }

        /// <summary>
        /// The name of the classification type.
        /// </summary>
        [DataMember]
        public string MetaDefinitionName { get; set; }

        /// <summary>
        /// The name of the library file that specifies the classification.
        /// </summary>
        [DataMember]
        public string LibraryFileName { get; set; }
        
        /// <summary>
        /// The required depth ('use' mode) for this classification field.
        /// </summary>
        [DataMember]
        public ClassificationDepth RequiredDepth { get; set; }

        /// <summary>
        /// The answer value of the Classification field.
        /// </summary>
        [DataMember]
        public StringAnswerValue Answer { get { return _answer as StringAnswerValue; } set { _answer = value; } }
    }
}
