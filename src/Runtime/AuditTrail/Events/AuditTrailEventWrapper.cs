/*
 * Converts audit trail events to and from XML through a wrapper element whose single property
 * lists every event type by element name. Deserializing surrounds a string from
 * AuditTrailEvent.ToString with the wrapper tags and reads the property back. Serializing writes
 * the whole wrapper, then cuts away the wrapper tags and their indentation, leaving only the event
 * element.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class AuditTrailEventWrapper
    {
        /// <summary>
        /// Each attribute maps an element named after the type to that type, so this one property
        /// can hold any listed event, and ToString output maps back to its class.
        /// </summary>
        [XmlElement(typeof(ActionEvent))]
        [XmlElement(typeof(AnswerOptionEvent))]
        [XmlElement(typeof(CategoryEvent))]
        [XmlElement(typeof(ClassifyEvent))]
        [XmlElement(typeof(EndQuestionnaireEvent))]
        [XmlElement(typeof(EnterFieldEvent))]
        [XmlElement(typeof(EnterFieldPropertyEvent))]
        [XmlElement(typeof(GotoUriEvent))]
        [XmlElement(typeof(InterruptSessionEvent))]
        [XmlElement(typeof(KeyboardEvent))]
        [XmlElement(typeof(LeaveFieldEvent))]
        [XmlElement(typeof(LeaveFieldPropertyEvent))]
        [XmlElement(typeof(LookupEvent))]
        [XmlElement(typeof(SelectRecordEvent))]
        [XmlElement(typeof(SpecialAnswerEvent))]
        [XmlElement(typeof(StartSessionEvent))]
        [XmlElement(typeof(SwitchSessionEvent))]
        [XmlElement(typeof(ToggleVisibilityEvent))]
        [XmlElement(typeof(UpdatePageEvent))]
        [XmlElement("Unknown", typeof(AuditTrailEvent))]
        public AuditTrailEvent AuditTrailEvent { get; set; }

        ///<summary>
        /// Deserializes xml to an AuditTrailEvent, where xml is a string as created by PritaNor.Blaise.Runtime.AuditTrail.Events.AuditTrailEvent.ToString().
        ///</summary>
        ///<param name="xml">String to deserialize</param>
        ///<param name="serializer">Optional: XmlSerializer to use. When deserializing many strings, use an existing serializer to improve performance</param>
        public static AuditTrailEvent DeserializeAuditTrailEvent(string xml, XmlSerializer serializer = null)
        {
            // The serializer expects an AuditTrailEventWrapper root, so the event string is
            // embedded as its child; e.g. <LookupEvent StartIndex="0" /> becomes
            // <AuditTrailEventWrapper><LookupEvent StartIndex="0" /></AuditTrailEventWrapper>.
            string wrappedXml = "<AuditTrailEventWrapper>" + xml + "</AuditTrailEventWrapper>";
            if (serializer == null)
            {
                serializer = new XmlSerializer(typeof(AuditTrailEventWrapper));
            }
            using (StringReader sr = new StringReader(wrappedXml))
            {
                using (XmlReader reader = XmlReader.Create(sr))
                {
                    // Handlers are removed before being added, so a shared serializer keeps a
                    // single empty handler of each kind.
                    serializer.UnknownAttribute -= IgnoreUnknownAttribute;
                    serializer.UnknownAttribute += IgnoreUnknownAttribute;
                    serializer.UnknownElement -= IgnoreUnknownElement;
                    serializer.UnknownElement += IgnoreUnknownElement;
                    // CanDeserialize checks that the root element is the one the serializer
                    // expects; if it is not, null is returned instead of reading on.
                    if (serializer.CanDeserialize(reader))
                    {
                        var aewrapper = (AuditTrailEventWrapper)serializer.Deserialize(reader);
                        // An event element not listed on the property is skipped as unknown, which
                        // leaves the property, and so the result, null.
                        return aewrapper.AuditTrailEvent;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing; unknown attributes are skipped while deserializing continues.
        /// </summary>
        private static void IgnoreUnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
        }

        private static void IgnoreUnknownElement(object sender, XmlElementEventArgs e)
        {
        }

        /// <summary>
        /// Returns only the event element's XML, optionally indented, or an empty string when no
        /// event is set.
        /// </summary>
        public string GetAuditTrailEventString(bool indent)
        {
            if (AuditTrailEvent == null)
            {
                return string.Empty;
            }

            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = indent,
                OmitXmlDeclaration = true
            };
            // The wrapper type is serialized because it carries the element-name mapping for every
            // event type.
            XmlSerializer serializer = new XmlSerializer(typeof(AuditTrailEventWrapper));
            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw, settings))
                {
                    serializer.Serialize(writer, this, namespaces);
                }
                string xml = sw.ToString();
                // Captures the text between the wrapper tags after skipping leading whitespace,
                // which is the serialized event element.
                string innerXml = Regex.Match(xml, @"<AuditTrailEventWrapper>(\r|\n|\s)*(?<AuditTrailEvent>(.|\n)*)(\r|\n|\s)*<\/AuditTrailEventWrapper>").Groups["AuditTrailEvent"].Value;
                // With indentation the event's lines sit two spaces inside the wrapper; removing
                // two leading spaces per line moves them back, e.g. "  <UpdatePageEvent
                // PageIndex="1" />" becomes "<UpdatePageEvent PageIndex="1" />".
                return new Regex(@"^  (.*)$", RegexOptions.Multiline).Replace(innerXml, "$1");
            }
        }
    }
}
