/*
 * Models file names for the manifest XML, with an opt-in switch that makes Name read back
 * lowercased while OriginalName keeps the stored casing; the list types pass that switch to every
 * element they hold at the time of the call.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Administer.Package {
	[Serializable, XmlType()]
	public class File {
		bool _useLowerCase = false;
		string _name;
		[XmlAttribute()]
		public string Name {
			get {
				// Lowercasing happens only on read, so the stored value is untouched; for example
				// "Data.XML" reads back as "data.xml" after SetUseLowerCase.
				if (!_useLowerCase || _name == null)
					return _name;
				return _name.ToLowerInvariant();
			}
			set {
				// Null is ignored, so a name once set cannot be cleared through this setter.
				if (value != null)
					_name = value;
			}
		}
		/// <summary>
		/// Has no setter, so XmlSerializer leaves it out and only Name reaches the XML.
		/// </summary>
		public string OriginalName {
			get {
				return _name;
			}
		}
		/// <summary>
		/// One-way switch: nothing here turns it back off.
		/// </summary>
		internal void SetUseLowerCase() {
			_useLowerCase = true;
		}
		public override string ToString() {
			return this.OriginalName ?? base.ToString();
		}
	}
	[Serializable()]
	public class FileList : List<File> {
		internal void SetUseLowerCase() {
			foreach (var file in this)
				file.SetUseLowerCase();
		}
	}

	[Serializable(), XmlType()]
	public class FileRef {
		bool _useLowerCase = false;
		string _name;
		[XmlAttribute()]
		public string Name {
			get {
				if (!_useLowerCase || _name == null)
					return _name;
				return _name.ToLowerInvariant();
			}
			set {
				if (value != null)
					_name = value;
			}
		}
		public string OriginalName {
			get {
				return _name;
			}
		}

		internal void SetUseLowerCase() {
			_useLowerCase = true;
		}

		public override string ToString() {
			return this.OriginalName ?? base.ToString();
		}
	}
	[Serializable()]
	public class FileRefList : List<FileRef> {
		internal void SetUseLowerCase() {
			foreach (var file in this)
				file.SetUseLowerCase();
		}
	}

}
