/*
 * Audit trail event naming the control whose visibility is toggled, as an XML attribute.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class ToggleVisibilityEvent : AuditTrailEvent
    {
        public override EventKind Kind => EventKind.ToggleVisiblity;

        [XmlAttribute]
        public string ControlName { get; set; }
    }
}
