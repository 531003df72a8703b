/*
 * Mutable, XML-serializable record of one instrument's configuration, whose XML form is what the
 * database stores. Several setters reject null or empty values, so a value either was never set or
 * is non-empty. WriteToString and ReadFromString convert between object and XML with
 * XmlSerializer; deserialization goes through the same setters, so an empty element for a checked
 * property fails the read. A copying constructor duplicates another configuration, including a
 * deep copy of the modes.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.Configuration.BusinessLogic
{
	public class InstrumentConfiguration : IInstrumentConfiguration
	{
		private string _instrumentName;
		private string _instrumentId;
		private string _oldMetaFileName;
		private string _metaFileName;
		private string _resourceFileName;
		private string _dataFileName;
		private string _initialLayoutSetGroupName;
		private string _initialLayoutSetName;
		private string _initialDataEntrySettingsName;
		private string _startPageFileName;
		private string _silverlightApplicationFileName;
		private string _surveyRoot;
		private ModeList _modes;
        /// <summary>
        /// New configurations report version 1 until something assigns another value.
        /// </summary>
        private int _version = 1;

		public InstrumentConfiguration()
		{
			_modes = new ModeList();
		}

		// Clone
		public InstrumentConfiguration(IInstrumentConfiguration clone)
			: this()
		{
			Version = clone.Version;
			InstrumentName = clone.InstrumentName;
			InstrumentId = clone.InstrumentId;
			OldMetaFileName = clone.OldMetaFileName;
			MetaFileName = clone.MetaFileName;
			ResourceFileName = clone.ResourceFileName;
			DataFileName = clone.DataFileName;
			InitialLayoutSetGroupName = clone.InitialLayoutSetGroupName;
			InitialLayoutSetName = clone.InitialLayoutSetName;
			InitialDataEntrySettingsName = clone.InitialDataEntrySettingsName;
			StartPageFileName = clone.StartPageFileName;
			SurveyRoot = clone.SurveyRoot;
			ServerParkName = clone.ServerParkName;
			PackageFileName = clone.PackageFileName;
			Status = clone.Status;
			StatusInfo = clone.StatusInfo;
			InstallDate = clone.InstallDate;
			DataChecksum = clone.DataChecksum;
			// Modes is get-only, so the entries are copied into the list created by this().
			Modes.CopyFrom(clone.Modes);
			CatiRole = clone.CatiRole;
			CatiSpecificationFileName = clone.CatiSpecificationFileName;
			SessionFileName = clone.SessionFileName;
			AuditTrailFileName = clone.AuditTrailFileName;
            WebDataEntryClient = clone.WebDataEntryClient;
            CaseManagementMode = clone.CaseManagementMode;
		}

        public virtual int Version
        {
            get { return _version; }
            set { _version = value; }
        }

		public virtual string InstrumentName
		{
            get { return _instrumentName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Thrown for an empty string too, not only null.
                    throw new ArgumentNullException("InstrumentName");
                }

                _instrumentName = value;
            }
		}

        public virtual string InstrumentId
		{
			get { return _instrumentId;  }
			set {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("InstrumentId");
                }

				_instrumentId = value;
			}
		}

        public virtual string OldMetaFileName
		{
			get { return _oldMetaFileName; }
			set { _oldMetaFileName = value; }
		}

        /// <summary>
        /// IsValidItem means non-empty, so null and "" both throw ArgumentException.
        /// </summary>
        public virtual string MetaFileName
		{
            get { return _metaFileName; }
            set
            {
                if (!IsValidItem(value))
                {
                    throw new ArgumentException("MetaFileName");
                }

                _metaFileName = value;
            }
		}

		public virtual string ResourceFileName
		{
			get { return _resourceFileName; }
            set
            {
                if (!IsValidItem(value))
                {
                    throw new ArgumentException("ResourceFileName");
                }

                _resourceFileName = value; 
            }
		}

		public virtual string DataFileName
		{
			get { return _dataFileName; }
            set
            {
                if (!IsValidItem(value))
                {
                    throw new ArgumentException("DataFileName");
                }

                _dataFileName = value;
            }
		}

		public virtual string InitialLayoutSetGroupName
		{
			get { return _initialLayoutSetGroupName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("InitialLayoutSetGroupName");
                }

                _initialLayoutSetGroupName = value;
            }
		}

		/// <summary>
		/// Unlike the layout set group, this accepts null or empty.
		/// </summary>
		public virtual string InitialLayoutSetName
		{
			get { return _initialLayoutSetName; }
			set { _initialLayoutSetName = value; }
		}

		public virtual string InitialDataEntrySettingsName
		{
			get { return _initialDataEntrySettingsName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("InitialDataEntrySettingsName");
                }

                _initialDataEntrySettingsName = value;
            }
		}

		public virtual string SurveyRoot
		{
			get { return _surveyRoot; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("SurveyRoot");
                }

                _surveyRoot = value;
            }
		}

		public virtual string StartPageFileName
		{
			get { return _startPageFileName; }
			set { _startPageFileName = value; }
		}

		public virtual string SilverlightApplicationFileName
		{
			get { return _silverlightApplicationFileName; }
            set
            {
                if (!IsValidItem(value))
                {
                    throw new ArgumentException("SilverlightApplicationFileName");
                }

                _silverlightApplicationFileName = value;
            }
		}

		public virtual string ServerParkName
		{
			get; set;
		}

		public virtual string PackageFileName
		{
			get; set;
		}

		public virtual string Status
		{
			get; set;
		}

		public virtual string StatusInfo
		{
			get; set;
		}

		public virtual DateTime InstallDate
		{
			get; set;
		}

		public virtual string DataChecksum
		{
			get; set;
		}

		/// <summary>
		/// Get-only; XmlSerializer fills the existing list by adding items rather than assigning a
		/// new one.
		/// </summary>
		public virtual ModeList Modes
		{
			get { return _modes; }
		}

		/// <summary>
		/// XmlSerializer calls a ShouldSerializeX method by name; returning false here leaves the
		/// Modes element out when the list is empty.
		/// </summary>
		public bool ShouldSerializeModes()
		{
			return Modes.Count > 0;
		}

		public virtual string CatiRole
		{
			get; set;
		}

		public virtual string CatiSpecificationFileName
		{
			get; set;
		}

		public virtual string SessionFileName
		{
			get; set;
		}

		public virtual string AuditTrailFileName
		{
			get; set;
		}

        public virtual string WebDataEntryClient
        {
            get; set;
        }

        public virtual CaseManagementMode CaseManagementMode
        {
            get; set;
        }

		internal virtual bool IsValidItem(string value)
		{
			return (!string.IsNullOrEmpty(value));
		}
		/// <summary>
		/// Because the checked setters reject empty values, this is false only when one of these
		/// six properties was never set; InstrumentId and InitialDataEntrySettingsName are not
		/// checked here.
		/// </summary>
		public virtual bool IsValid
		{
			get
			{
				return !string.IsNullOrEmpty(InstrumentName)
						&& IsValidItem(MetaFileName)
						&& IsValidItem(DataFileName)
						&& IsValidItem(ResourceFileName)
						&& IsValidItem(InitialLayoutSetGroupName)
						&& IsValidItem(SurveyRoot);
			}
		}

		// to xml
		public string WriteToString()
		{
			// serialize to a string 
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = false;
			settings.Encoding = Encoding.Unicode;
			// Writing to a StringBuilder produces UTF-16 text whatever Encoding says, and with no
			// declaration the output starts at the root element.
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(sb, settings))
			{
				try
				{
					XmlSerializer serializer = new XmlSerializer(typeof(InstrumentConfiguration));
					serializer.Serialize(writer, this);
				}
				finally
				{
					writer.Close();
				}
			}
			return sb.ToString();
		}


		// from xml
		public static InstrumentConfiguration ReadFromString(string xml)
		{
			// Null, empty or whitespace input yields null, which ConfigurationLogic treats as not
			// found.
			if (!string.IsNullOrWhiteSpace(xml))
			{
				using (System.IO.StringReader srXml = new System.IO.StringReader(xml))
				{
					XmlTextReader xmlTextReader = new XmlTextReader(srXml);
					// With no resolver, external entities and DTD references in the stored XML are
					// not fetched.
					xmlTextReader.XmlResolver = null;
					try
					{
						XmlSerializer serializer = new XmlSerializer(typeof(InstrumentConfiguration));
						// Checks that the root element matches this type; any other root gives
						// ArgumentException instead of an XmlSerializer error.
						if (serializer.CanDeserialize(xmlTextReader))
						{
							InstrumentConfiguration result = (InstrumentConfiguration)serializer.Deserialize(xmlTextReader);

							// set default as fallback for Active - in case status was lost on some earlier occasion 
							if (string.IsNullOrEmpty(result.Status))
							{
								result.Status = "Active";
							}

							return result;
						}
						else
						{
							throw new ArgumentException("Invalid InstrumentConfiguration xml");
						}
					}
					finally
					{
						srXml.Close();
					}
				}
			}

			return null;
		}
	}
}
