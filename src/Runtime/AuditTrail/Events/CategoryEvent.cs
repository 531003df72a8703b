/*
 * Answer-option event for a category answer, identified by its integer code.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class CategoryEvent : AnswerOptionEvent
    {
        public override EventKind Kind => EventKind.Category;

        [XmlAttribute]
        public int Code { get; set; }
    }
}
