using System;
using System.Collections;
using System.ComponentModel;
using System.Data.Common;
using System.IO;
using System.Reflection;

namespace PritaNor.Blaise.Data.Common
{
    /// <summary>
    /// Builds and parses connection strings for Blaise data sources
    /// </summary>
    [DefaultProperty("Data Source")]
    [DefaultMember("Item")]
    public sealed class BlaiseConnectionStringBuilder : DbConnectionStringBuilder
    {
        private Hashtable _properties;

        /// <summary>
        /// Initialize BlaiseConnectionStringBuilder
        /// </summary>
        public BlaiseConnectionStringBuilder()
        {
            Initialize(null);
        }

        /// <summary>
        /// Initialize BlaiseConnectionStringBuilder with 
        /// provided connection string
        /// </summary>
        /// <param name="connectionString"> </param>
        public BlaiseConnectionStringBuilder(string connectionString)
        {
            Initialize(connectionString);
        }

        /// <summary>
        /// Fills the keyword table before parsing, so that parsing and later reads can already
        /// resolve keywords to their property descriptors and defaults.
        /// </summary>
        private void Initialize(string cnnString)
        {
            _properties = new Hashtable();

            try
            {
                // The table is keyed by each property's DisplayName. Both paths call the same
                // method, so the table is built whether or not the first call throws
                // NotImplementedException.
                FallbackGetProperties(_properties);
            }
            catch (NotImplementedException)
            {
                FallbackGetProperties(_properties);
            }

            // A null, empty or whitespace-only string leaves the builder with no keywords set, so
            // every typed property reports its DefaultValueAttribute value.
            if (!string.IsNullOrWhiteSpace(cnnString))
            {
                ConnectionString = cnnString;
            }
        }

        /// <summary>
        /// Set to a numeric value to specify the size of the object pool.
        /// </summary>
        [DisplayName("ObjectPoolSize"), Browsable(true), DefaultValue(Constants.DEFAULT_POOLSIZE)]
        public int ObjectPoolSize
        {
            get
            {
                object value;
                // The key must match the DisplayName exactly, because TryGetValue finds the
                // descriptor, and with it the conversion type and default, through that name.
                this.TryGetValue("ObjectPoolSize", out value);
                return System.Convert.ToInt32(value);
            }
            set { this["ObjectPoolSize"] = value; }
        }

        /// <summary>
        /// Specifies whether the data source is accessed in versioned mode.
        /// </summary>
        [Browsable(true), DefaultValue(false), DisplayName("Use Versioning")]
        public bool UseVersioning
        {
            get
            {
                object value;
                this.TryGetValue("Use Versioning", out value);
                return BlaiseConvert.ToBoolean(value);
            }
            set { this["Use Versioning"] = value; }
        }

        /// <summary>
        /// IP address or server name of the Blaise services server
        /// </summary>
        [DisplayName("Host"), Browsable(true), DefaultValue("")]
        public string Host
        {
            get
            {
                object value;
                this.TryGetValue("Host", out value);
                return Convert.ToString(value);
            }
            set { this["Host"] = value; }
        }

        /// <summary>
        /// The protocol used to communicate with the Blaise services.
        /// </summary>
        [DisplayName("Binding"), Browsable(true), DefaultValue("http")]
        public string Binding
        {
            get
            {
                object value;
                this.TryGetValue("Binding", out value);
                return Convert.ToString(value);
            }
            set { this["Binding"] = value; }
        }

        /// <summary>
        /// Defines the Server Park containing the Blaise services.
        /// </summary>
        [DisplayName("ServerPark"), Browsable(true), DefaultValue("")]
        public string ServerPark
        {
            get
            {
                object value;
                this.TryGetValue("ServerPark", out value);
                return Convert.ToString(value);
            }
            set { this["ServerPark"] = value; }
        }

        /// <summary>
        /// Define the connection lifespan.
        /// </summary>
        [DisplayName("KeepConnectionOpen"), Browsable(true), DefaultValue(true)]
        public bool KeepConnectionOpen
        {
            get
            {
                object value;
                this.TryGetValue("KeepConnectionOpen", out value);
                return BlaiseConvert.ToBoolean(value);
            }
            set { this["KeepConnectionOpen"] = value; }
        }

        /// <summary>
        /// Defines the synchronization mode
        /// </summary>
        [DisplayName("Synchronous"), Browsable(true), DefaultValue(SynchronizationModes.Off)]
        public SynchronizationModes Synchronous
        {
            get
            {
                object value;
                this.TryGetValue("Synchronous", out value);
                // A value parsed from a connection string arrives as text, such as "Off", and is
                // turned back into the enum by its type converter. A value set through the
                // property setter is already the enum and is simply cast.
                if (value is string)
                    return (SynchronizationModes)TypeDescriptor.GetConverter(typeof(SynchronizationModes)).ConvertFrom(value);
                return (SynchronizationModes)value;
            }
            set { this["Synchronous"] = value; }
        }

        /// <summary>
        /// Specifies the format of text files. 
        /// </summary>
        [DisplayName("TextFileFormat"), Browsable(true), DefaultValue(TextFileFormat.Separated)]
        public TextFileFormat TextFileFormat
        {
            get
            {
                object value;
                this.TryGetValue("TextFileFormat", out value);
                if (value is string)
                    return (TextFileFormat)TypeDescriptor.GetConverter(typeof(TextFileFormat)).ConvertFrom(value);
                return (TextFileFormat)value;
            }
            set { this["TextFileFormat"] = value; }
        }

        /// <summary>
        /// Format for text file export. Can be fixed or vari.
        /// </summary>
        [Browsable(true), DefaultValue(FieldFormat.VariField), DisplayName("Field Format")]
        public FieldFormat FieldFormat
        {
            get
            {
                object value;
                this.TryGetValue("Field Format", out value);
                if (value is string)
                    return (FieldFormat)TypeDescriptor.GetConverter(typeof(FieldFormat)).ConvertFrom(value);
                return (FieldFormat)value;
            }
            set { this["Field Format"] = value; }
        }

        /// <summary>
        /// A string of comma separated numeric values representing the field widths of Fixed Format text files.
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("ColumnWidths")]
        public string ColumnWidths
        {
            get
            {
                object value;
                this.TryGetValue("ColumnWidths", out value);
                // If nothing was set, TryGetValue supplies the DefaultValueAttribute value (here
                // ""), so ToString is called on that default.
                return value.ToString();
            }
            set { this["ColumnWidths"] = value; }
        }

        /// <summary>
        /// Creates the data set fully in-memory. Default setting is true.
        /// </summary>
        [DefaultValue(true), DisplayName("InMemory"), Browsable(true)]
        public bool InMemory
        {
            get
            {
                object value;
                this.TryGetValue("InMemory", out value);
                return BlaiseConvert.ToBoolean(value);
            }
            set { this["InMemory"] = value; }
        }

        /// <summary>
        /// Sets the path to the data file to open
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("Data Source")]
        public string DataSource
        {
            get
            {
                object value;
                this.TryGetValue("Data Source", out value);
                return value.ToString();
            }
            set { this["Data Source"] = value; }
        }

        /// <summary>
        /// Sets the path to the auxiliary file to use in conjunction with the data file
        /// </summary>
        [DisplayName("Auxiliary File"), Browsable(true), DefaultValue("")]
        public string AuxilaryFile
        {
            get
            {
                object value;
                this.TryGetValue("Auxiliary File", out value);
                return value.ToString();
            }
            set { this["Auxiliary File"] = value; }
        }

        /// <summary>
        /// Sets the path to the data model file to use in conjunction with the data file
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("Data Model File")]
        public string DataModelFile
        {
            get
            {
                object value;
                this.TryGetValue("Data Model File", out value);
                return value.ToString();
            }
            set { this["Data Model File"] = value; }
        }

        /// <summary>
        /// Sets the meta search path to use
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("Meta Search Path")]
        public string MetaSearchPath
        {
            get
            {
                object value;
                this.TryGetValue("Meta Search Path", out value);
                return value.ToString();
            }
            set { this["Meta Search Path"] = value; }
        }

        /// <summary>
        /// Sets the external search path to use
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("External Search Path")]
        public string ExternalSearchPath
        {
            get
            {
                object value;
                this.TryGetValue("External Search Path", out value);
                return value.ToString();
            }
            set { this["External Search Path"] = value; }
        }

        /// <summary>
        /// The separator to use when reading/writing text files.
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("Separator")]
        public string Separator
        {
            get
            {
                object value;
                this.TryGetValue("Separator", out value);
                return value.ToString();
            }
            set { this["Separator"] = value; }
        }

        /// <summary>
        /// The String Delimiter to use when reading/writing text files.
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("StringDelimiter")]
        public string StringDelimiter
        {
            get
            {
                object value;
                this.TryGetValue("StringDelimiter", out value);
                return value.ToString();
            }
            set { this["StringDelimiter"] = value; }
        }

        /// <summary>
        /// The Date Delimiter to use when reading/writing text files.
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("DateDelimiter")]
        public string DateDelimiter
        {
            get
            {
                object value;
                this.TryGetValue("DateDelimiter", out value);
                return value.ToString();
            }
            set { this["DateDelimiter"] = value; }
        }

        /// <summary>
        /// The Time Delimiter to use when reading/writing text files.
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("TimeDelimiter")]
        public string TimeDelimiter
        {
            get
            {
                object value;
                this.TryGetValue("TimeDelimiter", out value);
                return value.ToString();
            }
            set { this["TimeDelimiter"] = value; }
        }

        /// <summary>
        /// The Row Delimiter to use when reading/writing text files.
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("RowDelimiter")]
        public string RowDelimiter
        {
            get
            {
                object value;
                this.TryGetValue("RowDelimiter", out value);
                return value.ToString();
            }
            set { this["RowDelimiter"] = value; }
        }

        /// <summary>
        /// The Escape Character to use when reading/writing text files.
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("EscapeCharacter")]
        public string EscapeCharacter
        {
            get
            {
                object value;
                this.TryGetValue("EscapeCharacter", out value);
                return value.ToString();
            }
            set { this["EscapeCharacter"] = value; }
        }

        /// <summary>
        /// The Decimal Symbol to use when reading/writing text files.
        /// </summary>
        [DefaultValue("."), Browsable(true), DisplayName("DecimalSymbol")]
        public string DecimalSymbol
        {
            get
            {
                object value;
                this.TryGetValue("DecimalSymbol", out value);
                return value.ToString();
            }
            set { this["DecimalSymbol"] = value; }
        }

        /// <summary>
        /// The Date Format to use when reading/writing text files.
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("DateFormat")]
        public string DateFormat
        {
            get
            {
                object value;
                this.TryGetValue("DateFormat", out value);
                return value.ToString();
            }
            set { this["DateFormat"] = value; }
        }

        /// <summary>
        /// The Time Format to use when reading/writing text files.
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("TimeFormat")]
        public string TimeFormat
        {
            get
            {
                object value;
                this.TryGetValue("TimeFormat", out value);
                return value.ToString();
            }
            set { this["TimeFormat"] = value; }
        }

        /// <summary>
        /// Boolean indicating whether to write a header for text files.
        /// </summary>
        [Browsable(true), DisplayName("Header"), DefaultValue(false)]
        public bool Header
        {
            get
            {
                object value;
                this.TryGetValue("Header", out value);
                return BlaiseConvert.ToBoolean(value);
            }
            set { this["Header"] = value; }
        }

        /// <summary>
        /// Boolean indicating whether to write/load in Blaise 4 text file mode
        /// </summary>
        [DisplayName("Blaise 4 Compatible Text File"), Browsable(true), DefaultValue(true)]
        public bool Blaise4CompatibleText
        {
            get
            {
                object value;
                this.TryGetValue("Blaise 4 Compatible Text File", out value);
                return BlaiseConvert.ToBoolean(value);
            }
            set { this["Blaise 4 Compatible Text File"] = value; }
        }

        /// <summary>
        /// The off route character to use for fields not on route, when reading/writing text files.
        /// </summary>
        [DisplayName("OffRouteCharacter"), Browsable(true), DefaultValue(" ")]
        public string OffRouteChar
        {
            get
            {
                object value;
                this.TryGetValue("OffRouteCharacter", out value);
                return value.ToString();
            }
            set { this["OffRouteCharacter"] = value; }
        }

        /// <summary>
        /// The unprocessed character to use for fields unprocessed, when reading/writing text files.
        /// </summary>
        [DisplayName("UnprocessedCharacter"), Browsable(true), DefaultValue(" ")]
        public string UnprocessedChar
        {
            get
            {
                object value;
                this.TryGetValue("UnprocessedCharacter", out value);
                return value.ToString();
            }
            set { this["UnprocessedCharacter"] = value; }
        }

        /// <summary>
        /// The refusal character to use for refusal fields, when reading/writing text files.
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("RefusalCharacter")]
        public string RefusalChar
        {
            get
            {
                object value;
                this.TryGetValue("RefusalCharacter", out value);
                return value.ToString();
            }
            set { this["RefusalCharacter"] = value; }
        }

        /// <summary>
        /// The don't know character to use for don't know fields, when reading/writing text files.
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("DontKnowCharacter")]
        public string DontKnowChar
        {
            get
            {
                object value;
                this.TryGetValue("DontKnowCharacter", out value);
                return value.ToString();
            }
            set { this["DontKnowCharacter"] = value; }
        }

        /// <summary>
        /// Specifies access mode for the underlying DataSource
        /// </summary>
        [DisplayName("AccessMode"), Browsable(true), DefaultValue(AccessModeEnum.Exclusive)]
        public AccessModeEnum AccessMode
        {
            get
            {
                object value;
                this.TryGetValue("AccessMode", out value);
                if (value is string)
                    return (AccessModeEnum)TypeDescriptor.GetConverter(typeof(AccessModeEnum)).ConvertFrom(value);
                return (AccessModeEnum)value;
            }
            set { this["AccessMode"] = value; }
        }

        /// <summary>
        /// Specifies if the underlying DataSource should be opened in readonly mode
        /// </summary>
        [DisplayName("Read Only"), Browsable(true), DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                object value;
                this.TryGetValue("read only", out value);
                // A null value reads as false here, even before BlaiseConvert is involved.
                return ((value != null) && BlaiseConvert.ToBoolean(value));
            }
            set
            {
                this["read only"] = value;
            }
        }

        /// <summary>
        /// Password used to authenticate user identity
        /// </summary>
        [PasswordPropertyText(true), DefaultValue(""), Browsable(true)]
        public string Password
        {
            get
            {
                object value;
                this.TryGetValue("password", out value);
                // A null value maps to an empty string instead of being passed to ToString.
                if (null == value)
                    return string.Empty;
                return value.ToString();
            }
            set
            {
                this["password"] = value;
            }
        }

        /// <summary>
        /// Specifies DateTimeFormat that should be used
        /// </summary>
        [Browsable(true), DefaultValue(BlaiseDateFormatEnum.ISO8601)]
        public BlaiseDateFormatEnum DateTimeFormat
        {
            get
            {
                object value;
                this.TryGetValue("DateTimeFormat", out value);
                if (value is string)
                    return (BlaiseDateFormatEnum)TypeDescriptor.GetConverter(typeof(BlaiseDateFormatEnum)).ConvertFrom(value);
                return (BlaiseDateFormatEnum)value;
            }
            set
            {
                this["datetimeformat"] = value;
            }
        }

        /// <summary>
        /// Specifies the text file encoding that should be used when reading/writing TXT DataSources
        /// </summary>
        [DefaultValue("utf-8"), Browsable(true), DisplayName("Text File Encoding")]
        public string TextFileEncoding
        {
            get
            {
                object value;
                this.TryGetValue("Text File Encoding", out value);
                return value.ToString();
            }
            set { this["Text File Encoding"] = value; }
        }

        /// <summary>
        /// Specifies if leading zeros should be used in Integer query results
        /// </summary>
        [Browsable(true), DefaultValue(false), DisplayName("Leading Zeros")]
        public bool LeadingZeros
        {
            get
            {
                object value;
                this.TryGetValue("Leading Zeros", out value);
                return ((value != null) && BlaiseConvert.ToBoolean(value));
            }
            set { this["Leading Zeros"] = value; }
        }

        /// <summary>
        /// Specifies if trailing spaces should be used when writing to TXT and XML DataSources
        /// </summary>
        [DisplayName("Trailing Spaces"), Browsable(true), DefaultValue(true)]
        public bool TrailingSpaces
        {
            get
            {
                object value;
                this.TryGetValue("Trailing Spaces", out value);
                // Unlike LeadingZeros, a missing value counts as true here, matching
                // DefaultValue(true).
                return ((value == null) || BlaiseConvert.ToBoolean(value));
            }
            set { this["Trailing Spaces"] = value; }
        }

        /// <summary>
        /// Specifies if bdix(Blaise 5 data interface files) or
        /// bix(Blaise4 data interface files) should be created
        /// </summary>
        [DefaultValue(true), Browsable(true), DisplayName("CreateBDIX")]
        public bool CreateBDIX
        {
            get
            {
                object value;
                this.TryGetValue("CreateBDIX", out value);
                // As with TrailingSpaces, a missing value counts as true, so the default creates
                // the newer interface files.
                return ((value == null) || BlaiseConvert.ToBoolean(value));
            }
            set { this["CreateBDIX"] = value; }
        }

        /// <summary>
        /// Specifies instrument ID that should be used
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("InstrumentID")]
        public string InstrumentID
        {
            get
            {
                object value;
                this.TryGetValue("InstrumentID", out value);
                if (null == value)
                    return string.Empty;
                return value.ToString();
            }
            set
            {
                this["InstrumentID"] = value;
            }
        }

        /// <summary>
        /// Specifies external name of the data source
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("ExternalFileName")]
        public string ExternalFileName
        {
            get
            {
                object value;
                this.TryGetValue("ExternalFileName", out value);
                if (null == value)
                    return string.Empty;
                return value.ToString();
            }
            set
            {
                this["ExternalFileName"] = value;
            }
        }

        /// <summary>
        /// Specifies the user name
        /// </summary>
        [DefaultValue(""), Browsable(true), DisplayName("UserName")]
        public string UserName
        {
            get
            {
                object value;
                this.TryGetValue("UserName", out value);
                if (null == value)
                    return string.Empty;
                return value.ToString();
            }
            set
            {
                this["UserName"] = value;
            }
        }

        /// <summary>
        /// Specifies the Port to connect to
        /// </summary>
        [DefaultValue(0), Browsable(true), DisplayName("Port")]
        public int Port
        {
            get
            {
                object value;
                this.TryGetValue("Port", out value);
                // With no stored value, the port reads as 0, the same as DefaultValue(0).
                if (null != value)
                    return Convert.ToInt32(value);
                return 0;
            }
            set
            {
                this["Port"] = value;
            }
        }

        /// <summary>
        /// This method gets a specified keyword's value and sets an out parameter with it. 
        /// If the keyword is not set, the property's default value is used.
        /// </summary>
        /// <returns>A Boolean value indicating whether a value was found (true) or not (false)</returns>
        public override bool TryGetValue(string keyword, out object value)
        {
            // The base lookup runs first. Its result is then either converted to the property's
            // type or, if the keyword was not set, replaced by the property's default.
            bool result = base.TryGetValue(keyword, out value);

            // Keywords with no matching typed property come back unchanged, exactly as the base
            // class stored them, usually as strings.
            if (!_properties.ContainsKey(keyword))
                return result;

            PropertyDescriptor prop = _properties[keyword] as PropertyDescriptor;

            if (null == prop)
                return result;

            // A stored value is normalised to the property type. For example "true" becomes the
            // bool true, and "Exclusive" becomes AccessModeEnum.Exclusive.
            if (result)
            {
                // Booleans go through BlaiseConvert rather than a type converter, so they accept
                // whatever forms BlaiseConvert accepts.
                if (typeof(bool).Equals(prop.PropertyType))
                {
                    value = BlaiseConvert.ToBoolean(value);
                }
                else
                {
                    // The value is passed to ConvertFrom even when it already has the target type.
                    // This holds for values set through the typed setters as well as parsed text.
                    value = TypeDescriptor.GetConverter(prop.PropertyType).ConvertFrom(value);
                }
            }
            else
            {
                // When a keyword is unset, its DefaultValueAttribute value is returned and the
                // lookup reports success. A caller cannot tell a default from an explicit setting
                // by the return value alone.
                DefaultValueAttribute attribute = prop.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
                if (null != attribute)
                {
                    value = attribute.Value;
                    result = true;
                }
            }
            return result;
        }

        private void FallbackGetProperties(Hashtable propertyList)
        {
            // Descriptors are read with custom type descriptors ignored (noCustomTypeDesc is
            // true), so the table lists the properties declared on this class and its base.
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(this, true))
            {
                // ConnectionString is excluded because it is the whole string, not a keyword
                // within it. When two properties share a DisplayName, the first one enumerated
                // wins and later ones are skipped.
                if ((prop.Name != "ConnectionString") && !propertyList.ContainsKey(prop.DisplayName))
                    propertyList.Add(prop.DisplayName, prop);
            }
        }

        /// <summary>
        /// Creates connection string for a datafile with optional datamodel file
        /// </summary>
        /// <param name="dataFile">full path to the dataFile</param>
        /// <param name="dataModelFile">full path to the dataModelFile</param>
        /// <returns></returns>
        public static string CreateConnectionStringForDataFile(string dataFile, string dataModelFile)
        {
            string cnnStr = null;
            try
            {
                // A null, empty or whitespace path returns null without inspecting the extension.
                if (!string.IsNullOrWhiteSpace(dataFile))
                {
                    // The extension is compared in lower case, so "Survey.BDVX" matches ".bdvx".
                    // All recognised extensions produce the same "data source=<path>" form.
                    switch (Path.GetExtension(dataFile).ToLower())
                    {
                        case ".bdvx":
                            // For example, "C:\data\s.bdvx" gives "data source=C:\data\s.bdvx".
                            cnnStr = string.Format("{0}={1}", "data source", dataFile);
                            break;
                        case ".bdix":
                            cnnStr = string.Format("{0}={1}", "data source", dataFile);
                            break;
                        case ".bdb":
                        case ".boi":
                            cnnStr = string.Format("{0}={1}", "data source", dataFile);
                            break;
                        case ".bdbx":
                            cnnStr = string.Format("{0}={1}", "data source", dataFile);
                            break;
                        // Any unrecognised extension, or a path with no extension, leaves the
                        // result null.
                        default:
                            break;
                    }
                }
            }
            catch
            { }
            return cnnStr;
        }

        /// <summary>
        /// Create connection string for a data file without a data model
        /// </summary>
        /// <param name="dataFile">full path to the dataFile</param>
        /// <returns></returns>
        public static string CreateConnectionStringForDataFile(string dataFile)
        {
            string cnnStr = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(dataFile))
                {
                    // The lowered extension picks how the path is handled. Case differences in the
                    // file name do not matter.
                    String ext = Path.GetExtension(dataFile).ToLower();
                    switch (ext)
                    {
                        case ".bdvx":
                            cnnStr = CreateConnectionStringForDataFile(dataFile, null);
                            break;
                        case ".bdix":
                            cnnStr = CreateConnectionStringForDataFile(dataFile, null);
                            break;
                        // For this extension the connection string points at the sibling interface
                        // file instead of the given file. For example, "C:\d\s.bdbx" becomes "data
                        // source=C:\d\s.bdix", but only if that file exists on disk.
                        case ".bdbx":
                            {
                                // ChangeExtension replaces only the last extension, so "a.b.bdbx"
                                // becomes "a.b.bdix".
                                String fname = Path.ChangeExtension(dataFile, ".bdix");
                                if (File.Exists(fname))
                                {
                                    // The interface file path is passed on, so the two-argument
                                    // overload sees ".bdix" and builds the string from that path.
                                    cnnStr = CreateConnectionStringForDataFile(fname, null);
                                }
                                else
                                    throw new ArgumentException("Cannot not open data file {0}, because the corresponding data interface file is missing");
                            }
                            break;
                        case ".bdb":
                        case ".boi":
                            cnnStr = CreateConnectionStringForDataFile(dataFile, null);
                            break;
                        // Unrecognised extensions return null, the same as in the two-argument
                        // overload.
                        default:
                            break;
                    }
                }
            }
            catch
            { }
            return cnnStr;
        }

    }
}
