/*
 * Defines the manifest object model, fluent helpers that fill it, and the code that turns it into
 * and out of XML. Construct creates a manifest with empty runtime and deployment sections, the
 * With extensions set or replace parts of it and return the same instance, and GenerateXml marks
 * file names for lowercasing before serializing to an XmlDocument. Reading loads a file or stream
 * into an XmlDocument, checks it against an embedded schema without letting failures stop it,
 * deserializes it and fills default sections. Manifest and ManifestExtension each keep their own
 * lazily created ManifestImplementation, so replacing one does not affect the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Reflection;

namespace PritaNor.Blaise.Administer.Package {
	/// <summary>
	/// Manifest model
	/// </summary>
	[Serializable(), XmlRoot("Manifest", Namespace = "http://tempuri.org/manifest.xsd", IsNullable = false)]
	public class Manifest {
		/// <summary>
		/// Shared by every Manifest read call; the setter lets an internal caller swap in a
		/// subclass, since the working methods of ManifestImplementation are virtual.
		/// </summary>
		[XmlIgnore()]
		static ManifestImplementation _implementation;
		[XmlIgnore()]
		internal static ManifestImplementation Implementation {
			get {
				if (_implementation == null) {
					_implementation = new ManifestImplementation();
				}
				return _implementation;
			}
			set {
				_implementation = value;
			}
		}



		/// <summary>
		/// New manifests start at version 2.0; ReadFromXmlDocument substitutes 1.0 when the
		/// deserialized version is null or empty.
		/// </summary>
		internal Manifest() {
			//default version
			ManifestVersion = "2.0";
		}

		[XmlAttribute()]
		public bool WithoutPages { get; set; }
		[XmlAttribute()]
		public string Configuration { get; set; }
		[XmlAttribute()]
		public string Name { get; set; }
		[XmlAttribute("ID")]
		public string Id { get; set; }
		[XmlAttribute()]
		public string ManifestVersion { get; set; }

		/// <summary>
		/// Comma seperated list of LayoutSets as compatible with attribute xml type
		/// </summary>
		[XmlAttribute("LayoutSets")]
		public string LayoutSetsAsString {
			// Null LayoutSets gives a null attribute, which XmlSerializer omits; otherwise
			// ["A","B"] becomes "A,B".
			get {
				if (LayoutSets != null)
					return string.Join(",", LayoutSets);
				else
					return null;
			}
			// Splitting "A,B" restores two names, so names must not contain commas; an empty
			// attribute yields one empty entry.
			set {
				LayoutSets = value.Split(new[] { ',' });
			}
		}
		[XmlIgnore()]
		public IEnumerable<string> LayoutSets { get; set; }

		/// <summary>
		/// Comma seperated list of DataEntrySettings as compatible with attribute xml type
		/// </summary>
		[XmlAttribute("DataEntrySettings")]
		public string DataEntrySettingsAsString {
			// Follows the same comma rules as LayoutSetsAsString.
			get {
				if (DataEntrySettings != null)
					return string.Join(",", DataEntrySettings);
				else
					return null;
			}
			set {
				DataEntrySettings = value.Split(new[] { ',' });
			}
		}
		[XmlIgnore()]
		public IEnumerable<string> DataEntrySettings { get; set; }
		[XmlAttribute()]
		public string DataCheckSum { get; set; }
		/// <summary>
		/// IsNullable makes a null list appear as an explicit nil element rather than being
		/// dropped.
		/// </summary>
		[XmlArray(IsNullable = true)]
		public FileList Files { get; set; }
		[XmlElement(IsNullable = true)]
		public RoleList Roles { get; set; }
		[XmlArray(IsNullable = true)]
		public RoleFilesList RoleFilesList { get; set; }
		[XmlElement(IsNullable = true)]
		public RuntimeConfiguration RuntimeConfiguration { get; set; }
		[XmlElement(IsNullable = true)]
		public DeploymentConfiguration DeploymentConfiguration { get; set; }
		/// <summary>
		/// Each entry is written as a File element; these names are not marked by SetUseLowerCase.
		/// </summary>
		[XmlArrayItem("File")]
		public FileRefList AlienProxyFiles { get; set; }
		[XmlArray()]
		public ModeList Modes { get; set; }
		/// <summary>
		/// XmlSerializer calls ShouldSerializeModes by naming convention, so a null or empty Modes
		/// list leaves no Modes element in the XML.
		/// </summary>
		public bool ShouldSerializeModes() {
			return (Modes != null && Modes.Count > 0);
		}
		[XmlAttribute()]
		public string CatiRole { get; set; }
		[XmlAttribute()]
		public string WebDataEntryClient { get; set; }

		/// <summary>
		/// Marks names in Files, the fixed roles and the named role lists; AlienProxyFiles and the
		/// RuntimeConfiguration files keep their case, and items added after this call are not
		/// marked.
		/// </summary>
		internal void SetUseLowerCase() {
			if (Files != null)
				Files.SetUseLowerCase();
			if (Roles != null)
				Roles.SetUseLowerCase();
			if (RoleFilesList != null)
				RoleFilesList.SetUseLowerCase();
		}

		/// <summary>
		/// Both configuration sections are created up front because the helpers that set
		/// RuntimeConfiguration files write into it without a null check.
		/// </summary>
		public static Manifest Construct(string name, string id) {
			return new Manifest() { Name = name, Id = id, RuntimeConfiguration = new RuntimeConfiguration(), DeploymentConfiguration = new DeploymentConfiguration() };
		}

		public static Manifest ReadFromFile(string manifestFileName) {
			return Manifest.Implementation.ReadXmlManifest(manifestFileName);
		}

		public static Manifest ReadFromStream(Stream manifestFileStream) {
			return Manifest.Implementation.ReadFromStream(manifestFileStream);
		}
	}

	public static class ManifestExtension {
		static ManifestImplementation _implementation;
		internal static ManifestImplementation Implementation {
			get {
				if (_implementation == null) {
					_implementation = new ManifestImplementation();
				}
				return _implementation;
			}
			set {
				_implementation = value;
			}
		}

		/// <summary>
		/// Replaces any existing Files; a null sequence leaves an empty list.
		/// </summary>
		public static Manifest WithFiles(this Manifest inp, IEnumerable<string> files) {
			inp.Files = new FileList();
			if (files != null) {
				foreach (string i in files)
					inp.Files.Add(new File() { Name = i });
			}
			return inp;
		}
		public static Manifest WithAdminRoleFiles(this Manifest inp, IEnumerable<string> files) {
			// Each role helper keeps the other roles but replaces this role's object, so a second
			// call discards the files of the first; null or empty input leaves an empty list.
			if (inp.Roles == null)
				inp.Roles = new RoleList();
			inp.Roles.Admin = new Role();
			inp.Roles.Admin.Files = new FileRefList();
			if (files != null && files.Count() > 0) {
				inp.Roles.Admin.Files.AddRange(files.Select(x => new FileRef() { Name = x }));
			}
			return inp;
		}
		public static Manifest WithDataRoleFiles(this Manifest inp, IEnumerable<string> files) {
			if (inp.Roles == null)
				inp.Roles = new RoleList();
			inp.Roles.Data = new Role();
			inp.Roles.Data.Files = new FileRefList();
			if (files != null && files.Count() > 0) {
				inp.Roles.Data.Files.AddRange(files.Select(x => new FileRef() { Name = x }));
			}
			return inp;
		}
		public static Manifest WithDataEntryRoleFiles(this Manifest inp, IEnumerable<string> files) {
			if (inp.Roles == null)
				inp.Roles = new RoleList();
			inp.Roles.DataEntry = new Role();
			inp.Roles.DataEntry.Files = new FileRefList();
			if (files != null && files.Count() > 0) {
				inp.Roles.DataEntry.Files.AddRange(files.Select(x => new FileRef() { Name = x }));
			}
			return inp;
		}
		public static Manifest WithResourceRoleFiles(this Manifest inp, IEnumerable<string> files) {
			if (inp.Roles == null)
				inp.Roles = new RoleList();
			inp.Roles.Resource = new Role();
			inp.Roles.Resource.Files = new FileRefList();
			if (files != null && files.Count() > 0) {
				inp.Roles.Resource.Files.AddRange(files.Select(x => new FileRef() { Name = x }));
			}
			return inp;
		}
		public static Manifest WithWebRoleFiles(this Manifest inp, IEnumerable<string> files) {
			if (inp.Roles == null)
				inp.Roles = new RoleList();
			inp.Roles.Web = new Role();
			inp.Roles.Web.Files = new FileRefList();
			if (files != null && files.Count() > 0) {
				inp.Roles.Web.Files.AddRange(files.Select(x => new FileRef() { Name = x }));
			}
			return inp;
		}
		public static Manifest WithRoleFiles(this Manifest inp, string role, IEnumerable<string> files) {
			// An empty role name also raises ArgumentNullException. Each call appends a new
			// RoleFiles entry, so two calls with role "X" leave two entries for X rather than one
			// merged entry.
			if (string.IsNullOrEmpty(role))
				throw new ArgumentNullException("role");
			if (inp.RoleFilesList == null)
				inp.RoleFilesList = new RoleFilesList();
			var rollfile = new RoleFiles() { Role = role, Files = new FileRefList() };
			if (files != null && files.Count() > 0) {
				rollfile.Files.AddRange(files.Select(x => new FileRef() { Name = x }));
			}
			inp.RoleFilesList.Add(rollfile);
			return inp;
		}
		public static Manifest WithRoleFile(this Manifest inp, string role, string file) {
			if (string.IsNullOrEmpty(role))
				throw new ArgumentNullException("role");
			if (inp.RoleFilesList == null)
				inp.RoleFilesList = new RoleFilesList();
			var rollfile = new RoleFiles() { Role = role, Files = new FileRefList() };
			// A null or empty file still adds the role entry, just with no files.
			if (!string.IsNullOrEmpty(file)) {
				rollfile.Files.Add(new FileRef() { Name = file });
			}
			inp.RoleFilesList.Add(rollfile);
			return inp;
		}

		public static Manifest WithLayoutSets(this Manifest inp, IEnumerable<string> layoutSets) {
			// Keeps the caller's sequence itself, which is enumerated when LayoutSetsAsString is
			// read during serialization.
			inp.LayoutSets = layoutSets;
			return inp;
		}

		public static Manifest WithDataEntrySettings(this Manifest inp, IEnumerable<string> dataEntrySettings) {
			inp.DataEntrySettings = dataEntrySettings;
			return inp;
		}

		public static Manifest WithMetaFile(this Manifest inp, string metaFile) {
			// Needs a non-null RuntimeConfiguration, as Construct and ReadFromXmlDocument arrange;
			// the same holds for each helper below that sets a RuntimeConfiguration file.
			inp.RuntimeConfiguration.MetaFile = new File() { Name = metaFile };
			return inp;
		}
		public static Manifest WithDataFile(this Manifest inp, string dataFile) {
			inp.RuntimeConfiguration.DataFile = new File() { Name = dataFile };
			return inp;
		}
		public static Manifest WithResourceFile(this Manifest inp, string resourceFile) {
			inp.RuntimeConfiguration.ResourceFile = new File() { Name = resourceFile };
			return inp;
		}
		public static Manifest WithStartPageFile(this Manifest inp, string startPageFile) {
			inp.RuntimeConfiguration.StartPageFile = new File() { Name = startPageFile };
			return inp;
		}
		public static Manifest WithAspStartPageFile(this Manifest inp, string startPageFile) {
			inp.RuntimeConfiguration.AspStartPageFile = new File() { Name = startPageFile };
			return inp;
		}
		public static Manifest WithSilverlightApplicationFile(this Manifest inp, string silverlightApplicationFile) {
			inp.RuntimeConfiguration.SilverlightApplicationFile = new File() { Name = silverlightApplicationFile };
			return inp;
		}

		public static Manifest WithAlienProxyFiles(this Manifest inp, IEnumerable<string> files) {
			// Like WithFiles, replaces the list and treats null input as empty.
			inp.AlienProxyFiles = new FileRefList();
			if (files != null) {
				foreach (string i in files)
					inp.AlienProxyFiles.Add(new FileRef() { Name = i });
			}
			return inp;
		}

		public static Manifest WithCatiSpecificationFile(this Manifest inp, string catiSpecificationFile) {
			inp.RuntimeConfiguration.CatiSpecificationFile = new File() { Name = catiSpecificationFile };
			return inp;
		}

		public static Manifest WithSessionFile(this Manifest inp, string sessionFileName) {
			inp.RuntimeConfiguration.SessionFile = new File() { Name = sessionFileName };
			return inp;
		}

		public static Manifest WithAuditTrailFile(this Manifest inp, string audittrailFileName) {
			inp.RuntimeConfiguration.AuditTrailFile = new File() { Name = audittrailFileName };
			return inp;
		}

		public static XmlDocument GenerateXml(this Manifest inp) {
			// Uses ManifestExtension's own implementation instance, not Manifest.Implementation.
			return ManifestExtension.Implementation.GenerateXmlManifest(inp);
		}
	}

	public class ManifestImplementation {
		Dictionary<string, string> propertyXpathQuery;
		XmlSchema _schema;

		public ManifestImplementation() {
			propertyXpathQuery = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			propertyXpathQuery.Add("DataRole", ".//Data/Files/File[@Name='{0}']");
			propertyXpathQuery.Add("DataEntryRole", ".//DataEntry/Files/File[@Name='{0}']");
			propertyXpathQuery.Add("AdminRole", "./Admin/Files/File[@Name='{0}']");
			propertyXpathQuery.Add("ResourceRole", ".//Resource/Files/File[@Name='{0}']");
			propertyXpathQuery.Add("WebRole", ".//Web/Files/File[@Name='{0}']");
		}

		public virtual XmlDocument GenerateXmlManifest(Manifest input) {

			if (input != null) {
				// Marks the input itself, so its Name values keep reading lowercased after this
				// returns.
				input.SetUseLowerCase();
			}
			XmlSerializer s = new XmlSerializer(typeof(Manifest));
			using (MemoryStream ms = new MemoryStream()) {
				// The XML passes through a UTF-8 memory buffer and is read back as text so LoadXml
				// can build an XmlDocument from it.
				StreamWriter w = new StreamWriter(ms, Encoding.UTF8);
				s.Serialize(w, input);
				ms.Seek(0, 0);
				StreamReader r = new StreamReader(ms, Encoding.UTF8);
				string xmlstr = r.ReadToEnd();
				var bckData = new XmlDocument();
				bckData.LoadXml(xmlstr);
				// The schema is only attached, not validated against; if it cannot be loaded the
				// document is returned without it.
				try {
					var schema = LoadSchema();
					bckData.Schemas.Add(schema);
				}
				catch { }
				return bckData;
			}
		}

		public virtual XmlSchema LoadSchema() {
			// Loaded once from the embedded resource and reused by later calls on this instance.
			if (_schema == null) {
				_schema = new XmlSchema();
				using (System.IO.Stream inp = Assembly.GetExecutingAssembly().GetManifestResourceStream("PritaNor.Blaise.Administer.Package.manifest.xsd"))
					_schema = XmlSchema.Read(inp, null);
			}
			return _schema;
		}

		public virtual Manifest ReadXmlManifest(string manifestFileName) {
			var doc = new XmlDocument();
			// With a null resolver, external entities and DTDs referenced by the file are not
			// fetched.
			doc.XmlResolver = null;
			var content = System.IO.File.ReadAllText(manifestFileName);
			doc.LoadXml(content);
			return ReadFromXmlDocument(doc);
		}

		public virtual Manifest ReadFromStream(Stream manifestFileStream) {
			var doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(manifestFileStream);
			return ReadFromXmlDocument(doc);
		}

		public virtual Manifest ReadFromXmlDocument(XmlDocument document) {
			Manifest val = null;

			// Validation runs with a handler that ignores each event, and exceptions from loading
			// the schema are swallowed, so deserialization below runs whatever the outcome.
			try {
				var schema = LoadSchema();
				document.Schemas.Add(schema);
				Console.WriteLine("Validating Manifest file");
				document.Validate(new ValidationEventHandler(delegate(object sender, ValidationEventArgs e) {
					return;
				}));
			}
			catch { }

			XmlSerializer s = new XmlSerializer(typeof(Manifest));
			using (StringReader sr = new StringReader(document.InnerXml)) {
				val = (Manifest)s.Deserialize(sr);
			}
			if (string.IsNullOrEmpty(val.ManifestVersion)) {
				val.ManifestVersion = "1.0";
			}
			// Missing sections are filled so callers, including the file helpers, can use
			// RuntimeConfiguration and DeploymentConfiguration without null checks.
			if (val.RuntimeConfiguration == null)
				val.RuntimeConfiguration = new RuntimeConfiguration();
			if (val.DeploymentConfiguration == null)
				val.DeploymentConfiguration = new DeploymentConfiguration();
			return val;
		}
	}
}
