/*
 * Audit trail event naming the new session ID as an XML attribute.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class SwitchSessionEvent : AuditTrailEvent
    {
        public override EventKind Kind => EventKind.SwitchSession;

        [XmlAttribute]
        public string NewSessionID { get; set; }
    }
}
