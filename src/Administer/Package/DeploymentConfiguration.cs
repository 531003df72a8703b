/*
 * Holds deployment switches that XmlSerializer writes into a manifest; the enum OverwriteDataFile
 * is kept out of the XML and travels as element text through LiteralOverwriteDataFile, which
 * converts in both directions.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Administer.Package {
	[Serializable, XmlType()]
	public class DeploymentConfiguration {
		public DeploymentConfiguration() {
			OverwriteDataFile = DataOverwriteMode.Never;
			GeneratePages = false;
		}
		[XmlIgnore()]
		public DataOverwriteMode OverwriteDataFile { get; set; }
		[XmlAttribute()]
		public bool GeneratePages { get; set; }
		[XmlAttribute()]
		public bool RemoveSessions { get; set; }

		/// <summary>
		/// literal input (string) to compatible with xml type input
		/// </summary>
		[XmlElement("OverwriteDataFile")]
		public string LiteralOverwriteDataFile {
			get {
				return this.OverwriteDataFile.ToString();
			}
			set {
				DataOverwriteMode dataOverwriteMode = DataOverwriteMode.Never;
				// TryParse is case-sensitive here, so "always" falls back to Never while "Always"
				// or the numeric text "2" gives Always; null or unknown text also gives Never.
				if (Enum.TryParse<DataOverwriteMode>(value, out dataOverwriteMode))
					this.OverwriteDataFile = dataOverwriteMode;
				else
					this.OverwriteDataFile = DataOverwriteMode.Never;
			}
		}
	}
	public enum DataOverwriteMode {
		Never,
		IncompatibleData,
		Always
	}

}
