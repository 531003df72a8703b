/*
 * Audit trail event that records a named action as an XML attribute.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class ActionEvent : AuditTrailEvent
    {
        public override EventKind Kind => EventKind.Action;

        [XmlAttribute]
        public string Action { get; set; }
    }
}
