/*
 * Base for field events, recording a field name plus its answer status and either the converted
 * value or the special answer.
 */
using PritaNor.Blaise.Data.DataValues;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public abstract class FieldEvent : AuditTrailEvent
    {
        [XmlAttribute]
        public string FieldName { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public string SpecialAnswer { get; set; }

        [XmlAttribute]
        public AnswerStatus AnswerStatus { get; set; }

        public void SetValue(IDataValue value)
        {
            // value must not be null; the status is always stored, while Value or SpecialAnswer is
            // set only for its matching status, and neither is cleared by a later call.
            AnswerStatus = value.AnswerStatus;
            switch (AnswerStatus)
            {
                case AnswerStatus.Response:
                    Value = Convert.ToXml(value);
                    break;

                case AnswerStatus.SpecialAnswer:
                    SpecialAnswer = value.SpecialAnswer;
                    break;
            }
        }
    }
}
