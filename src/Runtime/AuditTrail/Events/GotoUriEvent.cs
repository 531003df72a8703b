/*
 * Audit trail event storing a target URI string as an XML attribute.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class GotoUriEvent : AuditTrailEvent
    {
        public override EventKind Kind => EventKind.GotoUri;

        [XmlAttribute]
        public string Uri { get; set; }
    }
}
