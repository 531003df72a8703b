/*
 * Answer-option event for a special answer, identified by its name string.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class SpecialAnswerEvent : AnswerOptionEvent
    {
        [XmlAttribute]
        public string Name { get; set; }

        public override EventKind Kind => EventKind.SpecialAnswer;
    }
}
