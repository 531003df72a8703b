/*
 * Holds a data entry session's language, settings name, parallel name and active field as XML
 * attributes, and round-trips them through a string: WriteToString produces the text that
 * ReadFromString turns back into an instance.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	/// <summary>
	/// Used by IDataEntrySessionServ to determine
	/// - which languange to use
	/// - which datasetting name
	/// - which parallel name (null if not)
	/// - which field is Active
	/// </summary>
	public class DataEntryState
	{
		[XmlAttribute]
		public string LanguageName { get; set; }

		[XmlAttribute]
		public string DataEntrySettingsName { get; set; }

		[XmlAttribute]
		public string ParallelName { get; set; }

		[XmlAttribute]
		public string ActiveFieldName { get; set; }

		public static DataEntryState ReadFromString(string value)
		{
			// A null or empty string yields null rather than an instance whose properties are all
			// null.
			if (!string.IsNullOrEmpty(value))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(DataEntryState));
				using (StringReader sr = new StringReader(value))
				{
					// DTDs are refused, so input that carries a DOCTYPE makes the read throw.
					using (XmlReader xmlReader = new XmlTextReader(sr) { DtdProcessing = DtdProcessing.Prohibit })
					{
						return (DataEntryState)serializer.Deserialize(xmlReader);
					}
				}
			}
			return null;
		}

		public string WriteToString()
		{
			XmlSerializer serializer = new XmlSerializer(typeof(DataEntryState));

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = false;
			// Output is one unindented element with no XML declaration; a null property is written
			// as no attribute and reads back as null.
			settings.OmitXmlDeclaration = true;
			settings.Encoding = Encoding.Unicode;


			StringBuilder sb = new StringBuilder();
			using (XmlWriter textWriter = XmlWriter.Create(sb, settings))
			{
				serializer.Serialize(textWriter, this);
			}
			return sb.ToString();
		}
	}
}
