/*
 * Audit trail event for a classification, storing its code and action as XML attribute strings.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class ClassifyEvent : AuditTrailEvent
    {
        public override EventKind Kind => EventKind.Classify;

        [XmlAttribute]
        public string Code { get; set; }

        [XmlAttribute]
        public string Action { get; set; }
    }
}
