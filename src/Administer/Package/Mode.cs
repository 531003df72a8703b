/*
 * Describes a named mode and its data checksum for the manifest's Modes list, both stored as XML
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Administer.Package {
	[Serializable, XmlType()]
	public class Mode {
		[XmlAttribute()]
		public string Name { get; set; }
		[XmlAttribute()]
		public string DataChecksum { get; set; }
	}
	[Serializable, XmlType()]
	public class ModeList : List<Mode> {
	}
}
