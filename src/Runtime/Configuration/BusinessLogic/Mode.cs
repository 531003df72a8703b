/*
 * One instrument mode, its name and data checksum, written as XML attributes; ModeList.CopyFrom
 * copies it with the copying constructor.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.Configuration.BusinessLogic
{
	public class Mode
	{
		public Mode()
		{
		}

		/// <summary>
		/// Copies both fields; other must not be null.
		/// </summary>
		public Mode(Mode other) : this()
		{
			Name = other.Name;
			DataChecksum = other.DataChecksum;
		}

		[XmlAttribute]
		public string Name
		{
			get; set;
		}

		[XmlAttribute]
		public string DataChecksum
		{
            get; set;
		}
	}
}
