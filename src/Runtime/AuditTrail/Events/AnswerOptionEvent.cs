/*
 * Base for answer-option events; adds a serialized selection flag.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public abstract class AnswerOptionEvent : AuditTrailEvent
    {
        [XmlAttribute]
        public bool IsSelected { get; set; }
    }
}
