/*
 * Base for field property events: a property name and, for response answers, its XML-converted
 * value.
 */
using PritaNor.Blaise.Data.DataValues;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public abstract class FieldPropertyEvent : AuditTrailEvent
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        public void SetValue(IDataValue value)
        {
            // value is dereferenced without a null check; any other status leaves Value as it was.
            if (value.AnswerStatus == AnswerStatus.Response)
            {
                Value = Convert.ToXml(value);
            }
        }
    }
}
