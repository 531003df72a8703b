using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
	
	/// <summary>
	/// Wrapper class for serializing CatiEvent classes.
	/// </summary>
	public class CatiEventWrapper
	{
		/// <summary>
		/// CatiEvent stored in wrapper.
		/// </summary>
		[XmlElement(typeof(CaseIssuedCatiEvent))]
		[XmlElement(typeof(DialNumberRequestedCatiEvent))]
		[XmlElement(typeof(DialAttemptEndedCatiEvent))]
		[XmlElement(typeof(AppointmentMadeCatiEvent))]
		[XmlElement(typeof(CaseCompletedCatiEvent))]
		public CatiEvent CatiEvent { get; set; }

		/// <summary>
		/// Deserializes CatiEvent from string.
		/// </summary>
		public static CatiEvent DeserializeCatiEvent(string xml, XmlSerializer serializer = null)
		{
			//Add dummy root
			string xmlString = "<CatiEventWrapper>" + xml + "</CatiEventWrapper>";

			//Use given serializer or create a new one
			if (serializer == null) serializer = new XmlSerializer(typeof(CatiEventWrapper));

			using (TextReader reader = new StringReader(xmlString))
			{
				using (XmlReader xmlReader = XmlReader.Create(reader))
				{
					// Handlers are removed before being added, so a serializer that is passed in and
					// reused keeps a single empty handler of each kind.
					serializer.UnknownAttribute -= IgnoreUnknownAttribute;
					serializer.UnknownAttribute += IgnoreUnknownAttribute; //XmlAttributes added in the future are not fatal
					serializer.UnknownElement -= IgnoreUnknownElement;
					serializer.UnknownElement += IgnoreUnknownElement; //XmlElements added in the future are not fatal

					// CanDeserialize checks only the root element, so malformed content further in
					// can still throw from Deserialize.
					if (serializer.CanDeserialize(xmlReader))
					{
						return ((CatiEventWrapper)serializer.Deserialize(xmlReader)).CatiEvent;
					}

					// The method returns null when the root is not CatiEventWrapper. With the
					// fixed root added above, this return is not reached.
					return null;
				}
			}
		}

		private static void IgnoreUnknownAttribute(object sender, XmlAttributeEventArgs e)
		{
		}

		private static void IgnoreUnknownElement(object sender, XmlElementEventArgs e)
		{
		}

		/// <summary>
		/// Returns the CatiEvent string
		/// </summary>
		public string GetCatiEventString(bool indent)
		{
			// A wrapper with no event produces "" rather than an empty wrapper element.
			if (CatiEvent == null)
				return string.Empty;

			//Leave out <xsd:... attributes
			var emptyns = new XmlSerializerNamespaces();
			// The empty prefix mapping stops xmlns:xsi and xmlns:xsd from being written onto the
			// root.
			emptyns.Add("", "");

			//Use UnicodeEncoding instead of UTF-8
			XmlWriterSettings xmlSettings = new XmlWriterSettings
			{
				Encoding = new UnicodeEncoding(false, false),
				Indent = indent,
				OmitXmlDeclaration = true
			};

			//CatiEvent has to be serialized through wrapper for "Abstract" types to work
			XmlSerializer serializer = new XmlSerializer(typeof(CatiEventWrapper));

			using (var writer = new StringWriter())
			{
				using (XmlWriter xmlWriter = XmlWriter.Create(writer, xmlSettings))
				{
					// The inner using must close before writer.ToString(), so that XmlWriter
					// flushes the XML into the StringWriter.
					serializer.Serialize(xmlWriter, this, emptyns);
				}

			    string messageAsXml = writer.ToString();
				// This regex strips the wrapper tags and surrounding whitespace. With nothing to
				// match, Value is "".
				string result = new Regex("<CatiEventWrapper>(\\r|\\n|\\s)*(?<CatiEvent>(.|\\n)*)(\\r|\\n|\\s)*</CatiEventWrapper>", RegexOptions.Multiline).Match(messageAsXml).Groups["CatiEvent"].Value;
				// Indented output starts each inner line with two spaces. Removing them lets the
				// event start at column zero.
				return new Regex("^  (.*)$", RegexOptions.Multiline).Replace(result, "$1"); //remove intendation
			}
		}
	}
}
