/*
 * Groups the files and initial names a survey uses at runtime, each written as a child element by
 * XmlSerializer; the File entries here are not marked by Manifest.SetUseLowerCase.
 */
using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Administer.Package {
	[Serializable, XmlType()]
	public class RuntimeConfiguration {
		public File MetaFile { get; set; }
		public File DataFile { get; set; }
		public File OldMetaFile { get; set; }
		public File ResourceFile { get; set; }
		public File StartPageFile { get; set; }
		public File AspStartPageFile { get; set; }
		public File SilverlightApplicationFile { get; set; }
		public string InitialLayoutSetGroupName { get; set; }
		public string InitialLayoutSetName { get; set; }
		public string InitialDataEntrySettingsName { get; set; }
		public string SurveyRoot { get; set; }
		public File CatiSpecificationFile { get; set; }
		public File SessionFile { get; set; }
		public File AuditTrailFile { get; set; }
	}
}
