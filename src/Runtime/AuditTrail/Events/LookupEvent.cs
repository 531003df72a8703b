/*
 * Audit trail event for a lookup, storing the search term, active key and start index as XML
 * attributes.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class LookupEvent : AuditTrailEvent
    {
        public override EventKind Kind => EventKind.Lookup;

        [XmlAttribute]
        public string SearchTerm { get; set; }

        [XmlAttribute]
        public string ActiveKey { get; set; }

        [XmlAttribute]
        public int StartIndex { get; set; }
    }
}
