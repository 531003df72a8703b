/*
 * Records a selected record as a list of ExternalFieldData entries, each a field name with its
 * value.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class SelectRecordEvent : AuditTrailEvent
    {
        public SelectRecordEvent()
        {
            _fieldValues = new List<ExternalFieldData>();
        }

        public override EventKind Kind => EventKind.SelectRecord;

        private List<ExternalFieldData> _fieldValues;

        /// <summary>
        /// Get-only, yet XmlSerializer still writes the list and adds to it when reading, because
        /// the constructor has already created it.
        /// </summary>
        [XmlArrayItem(typeof(ExternalFieldData))]
        public List<ExternalFieldData> FieldValues
        {
            get
            {
                return _fieldValues;
            }
        }
    }
}
