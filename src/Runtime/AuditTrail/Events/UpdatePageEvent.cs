/*
 * Audit trail event for a page update, storing the layout set name, parallel name and page index
 * as attributes.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class UpdatePageEvent : AuditTrailEvent
    {
        [XmlAttribute]
        public string LayoutSetName { get; set; }

        [XmlAttribute]
        public string ParallelName { get; set; }

        [XmlAttribute]
        public int PageIndex { get; set; }

        public override EventKind Kind => EventKind.UpdatePage;
    }
}
