/*
 * Name and XML-converted value of one field, serialized as attributes inside a SelectRecordEvent.
 */
using PritaNor.Blaise.Data.DataValues;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class ExternalFieldData
    {
        [XmlAttribute]
        public string FieldName { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        public void SetValue(IDataValue value)
        {
            // A null value or a non-response status leaves Value unchanged, null by default, so no
            // attribute is written.
            if (value != null && value.AnswerStatus == AnswerStatus.Response)
            {
                Value = Convert.ToXml(value);
            }
        }
    }
}
