using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
	/// <summary>
	/// Wrapper class for serializing DataEntryEvent classes.
	/// </summary>
	public class DataEntryEventWrapper
	{
		/// <summary>
		/// DataEntryEvent stored in wrapper.
		/// </summary>
		[XmlElement(typeof(StartSessionEvent))]
		[XmlElement(typeof(EndSessionEvent))]
		[XmlElement(typeof(KeyvalueDeterminedEvent))]
		public DataEntryEvent DataEntryEvent { get; set; }

		/// <summary>
		/// Deserializes DataEntryEvent from string.
		/// </summary>
		public static DataEntryEvent DeserializeDataEntryEvent(string xml, XmlSerializer serializer = null)
		{
			//Add dummy root
			string xmlString = "<DataEntryEventWrapper>" + xml + "</DataEntryEventWrapper>";

			//Use given serializer or create a new one
			if (serializer == null) serializer = new XmlSerializer(typeof(DataEntryEventWrapper));

			// The caller passes only the event element. The wrapper root added above lets
			// XmlSerializer resolve which subclass to build.
			using (TextReader reader = new StringReader(xmlString))
			{
				using (XmlReader xmlReader = XmlReader.Create(reader))
				{
					// The handlers are removed again after each call, so a reused serializer
					// does not collect them.
					XmlAttributeEventHandler onUnknownAttribute = (s, e) => { };
					XmlElementEventHandler onUnknownElement = (s, e) => { };
					serializer.UnknownAttribute += onUnknownAttribute; //XmlAttributes added in the future are not fatal
					serializer.UnknownElement += onUnknownElement; //XmlElements added in the future are not fatal

					try
					{
						// CanDeserialize checks only the root name. Invalid content inside the root
						// can still throw.
						if (serializer.CanDeserialize(xmlReader))
						{
							return ((DataEntryEventWrapper)serializer.Deserialize(xmlReader)).DataEntryEvent;
						}

						return null;
					}
					finally
					{
						serializer.UnknownAttribute -= onUnknownAttribute;
						serializer.UnknownElement -= onUnknownElement;
					}
				}
			}
		}

		/// <summary>
		/// Returns the DataEntryEvent string
		/// </summary>
		public string GetDataEntryEventString(bool indent)
		{
			// An event left unset gives an empty string rather than an empty wrapper.
			if (DataEntryEvent == null)
				return string.Empty;

			//Leave out <xsd:... attributes
			var emptyns = new XmlSerializerNamespaces();
			// Without this, XmlSerializer writes xsi and xsd namespace declarations.
			emptyns.Add("", "");

			//Use UnicodeEncoding instead of UTF-8
			XmlWriterSettings xmlSettings = new XmlWriterSettings
			{
				Encoding = new UnicodeEncoding(false, false),
				Indent = indent,
				OmitXmlDeclaration = true
			};

			//DataEntryEvent has to be serialized through wrapper for "Abstract" types to work
			XmlSerializer serializer = new XmlSerializer(typeof(DataEntryEventWrapper));

			using (var writer = new StringWriter())
			{
				using (XmlWriter xmlWriter = XmlWriter.Create(writer, xmlSettings))
				{
					// XmlWriter has to be disposed first so that all of its output is flushed
					// before ToString.
					serializer.Serialize(xmlWriter, this, emptyns);
				}

			    string messageAsXml = writer.ToString();
				// This removes the wrapper start and end tags and any whitespace next to them.
				string result = new Regex("<DataEntryEventWrapper>(\\r|\\n|\\s)*(?<DataEntryEvent>(.|\\n)*)(\\r|\\n|\\s)*</DataEntryEventWrapper>", RegexOptions.Multiline).Match(messageAsXml).Groups["DataEntryEvent"].Value;
				// When Indent is true, this strips the extra two-space indent the wrapper added to
				// each line.
				return new Regex("^  (.*)$", RegexOptions.Multiline).Replace(result, "$1"); //remove intendation
			}
		}
	}
}
