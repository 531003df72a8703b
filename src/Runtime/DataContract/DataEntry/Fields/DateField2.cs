using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
    /// <summary>
    /// DataContract of a Blaise Field with a Blaise DATE type.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class DateField2 : BaseField2, IDateField
    {
        /// <summary>
        /// The type of field of a DateField2 request.
        /// </summary>
        public override FieldDefinitionType FieldType { get { return FieldDefinitionType.Date; } }

        /// <summary>
        /// The answer value of the Date field.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public DateAnswerValue Answer { get { return _answer as DateAnswerValue; } set { _answer = value; } }
    }
}
