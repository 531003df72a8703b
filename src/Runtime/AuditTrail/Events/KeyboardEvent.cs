/*
 * Collects key strokes in a buffer; UpdateKeyStrokes must be called before serializing, since only
 * KeyStrokes is written.
 */
using System.Text;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class KeyboardEvent : AuditTrailEvent
    {
        /// <summary>
        /// Not serialized; AddStroke appends to it, e.g. "a" then "b" gives "ab" on the next
        /// UpdateKeyStrokes.
        /// </summary>
        private StringBuilder _builder;

        public KeyboardEvent()
        {
            _builder = new StringBuilder();
        }

        [XmlAttribute]
        public string KeyStrokes { get; set; }

        public void AddStroke(string key)
        {
            _builder.Append(key);
        }

        public void UpdateKeyStrokes()
        {
            KeyStrokes = _builder.ToString();
        }

        public override EventKind Kind => EventKind.Keyboard;
    }
}
