/*
 * Collects the provider's fixed names and values in one place: an internal struct pairing a
 * type-name string with a DbType, and a static class of constants. The class holds the provider's
 * identity strings, keyword names for connection strings, plain column names, the same names
 * upper-cased inside square brackets, XML names, and a few numeric defaults and DateTime bounds.
 * No member computes anything or depends on call order. Most members are compile-time consts, a
 * few are static readonly, and two DateTime fields are plain statics.
 */
using System;
using System.IO;
using System.Text;
using System.Data;

namespace PritaNor.Blaise.Data.Common
{
    /// <summary>
    /// Value type pairing a type-name string with its DbType. Being internal, only code in this
    /// assembly can use it, and because it is a struct each copy is independent of the others.
    /// </summary>
    internal struct BlaiseTypeNames
    {
        /// <summary>
        /// The fields are writable, so a struct held in a local variable can be changed in place.
        /// One returned from a property or method is a copy, and changing it leaves the source
        /// untouched.
        /// </summary>
        internal string typeName;
        internal DbType dataType;

        /// <summary>
        /// Sets both fields from its arguments. A default(BlaiseTypeNames) bypasses this
        /// constructor and leaves typeName null and dataType at DbType.AnsiString, the enum's zero
        /// value.
        /// </summary>
        internal BlaiseTypeNames(string newtypeName, DbType newdataType)
        {
            typeName = newtypeName;
            dataType = newdataType;
        }
    }

    /// <summary>
    /// Blaise Provider constants. 
    /// Use the constants for creating ConnectionString and use them in the ConnectionString
    /// </summary>
    public static class Constants
    {
        #region Provider Constants
        /// <summary>
        /// Provider FriendlyName.
        /// </summary>
        public const string BLAISE_PROVIDER_NAME = "Blaise Data Provider";
        /// <summary>
        /// Provider InvariantName.
        /// </summary>
        public const string BLAISE_PROVIDER_INVARIANTNAME = "PritaNor.Blaise.Data.Provider";
        /// <summary>
        /// Provider description.
        /// </summary>
        public const string BLAISE_PROVIDER_DESCRIPTION = "Blaise Data Provider for .NET";
        /// <summary>
        /// Provider typename. 
        /// </summary>
        public const string BLAISE_PROVIDER_TYPENAME = "PritaNor.Blaise.Data.Provider.BlaiseFactory, PritaNor.Blaise.Data.Provider";

        #endregion

        #region Static members

        /// <summary>
        /// Static readonly instead of const, so referencing assemblies read the value at run time
        /// rather than having it copied into them when they are compiled. A change here therefore
        /// takes effect without rebuilding them.
        /// </summary>
        public static readonly string SCHEMATABLENAME = "SchemaTable";

        public static readonly string ANSWERINFOTABLENAME = "AnswerInfoTable";

        public static readonly string CONTAINS_ALL_RECORDS_IN_SELECTION = "ContainsAllRecordsInSelection";

        /// <summary>
        /// Encoding.Unicode is UTF-16 little-endian: each char takes two bytes, and characters
        /// outside the Basic Multilingual Plane take four.
        /// </summary>
        public static readonly Encoding ENCODING = Encoding.Unicode;

        #endregion

        #region MAX Position
        /// <summary>
        /// (=250) Maximum Position within the database.
        /// </summary>
        public const int MAX_POSITION = 250;
        #endregion

        #region DataSource
        /// <summary>
        /// DataSource signature.
        /// </summary>
        public const string DATA_SOURCE = "Data Source";
        /// <summary>
        /// DataSource in lower case.
        /// </summary>
        public const string DATA_SOURCE_LOWER = "data source";
        #endregion

        #region DataModelFile
        /// <summary>
        /// DataModelFile signature.
        /// </summary>
        public const string DATA_MODEL_FILE = "Data Model File";
        /// <summary>
        /// Meta Search Path.
        /// </summary>
        public const string META_SEARCH_PATH = "Meta Search Path";
        /// <summary>
        /// External Search Path.
        /// </summary>
        public const string EXT_SEARCH_PATH = "External Search Path";
        /// <summary>
        /// Use Versioning.
        /// </summary>
        public const string USE_VERSIONING = "Use Versioning";
        #endregion

        #region ObjectPoolSize
        /// <summary>
        /// ObjectPoolSize in string format.
        /// </summary>
        public const string OBJECTPOOLSIZE = "ObjectPoolSize";
        #endregion

        #region relational Synchronous
        /// <summary>
        /// C# copies each const value into every assembly that uses it at compile time, so editing
        /// any keyword text from here on needs those assemblies rebuilt before they see the new
        /// text.
        /// </summary>
        public const string SYNCHRONOUS = "Synchronous";
        #endregion

        #region text Separator, StringDelimiter, DateDelimiter, TimeDelimiter, Header, FieldSequence
        /// <summary>
        /// Many keyword names after this point are single PascalCase words, whereas the DataSource
        /// and DataModelFile keywords contain spaces. The exact text, spaces and case included, is
        /// the value.
        /// </summary>
        public const string SEPARATOR = "Separator";
        public const string STRING_DELIMITER = "StringDelimiter";
        public const string DATE_DELIMITER = "DateDelimiter";
        public const string TIME_DELIMITER = "TimeDelimiter";
        public const string HEADER = "Header";

        #endregion

        #region CATI Host, Binding, Port, ServerPark
        /// <summary>
        /// PORT holds the keyword name itself, not a port number.
        /// </summary>
        public const string HOST = "Host";
        public const string BINDING = "Binding";
        public const string PORT = "Port";
        public const string SERVERPARK = "ServerPark";
        #endregion

        public const string TEXTFILEFORMAT = "TextFileFormat";
        public const string ACCESSMODE = "AccessMode";
        public const string DATEFORMAT = "DateFormat";
        public const string TIMEFORMAT = "TimeFormat";
        public const string DECIMALSYMBOL = "DecimalSymbol";
        public const string OFFROUTECHAR = "OffRouteCharacter";
        public const string UNPROCESSEDCHAR = "UnprocessedCharacter";
        public const string ROWDELIMITER = "RowDelimiter";
        public const string ESCAPECHARACTER = "EscapeCharacter";
        public const string KEEPCONNECTIONOPEN = "KeepConnectionOpen";
        public const string INMEMORY = "InMemory";
        public const string COLUMNWIDTHS = "ColumnWidths";
        public const string AUXFILE = "Auxiliary File";
        /// <summary>
        /// Alias name of auxiliary file 
        /// </summary>
        public const string AUX_DB_ALIASNAME = "aux";
        public const string BLAISE_4_COMPATIBLE_TEXTFILE = "Blaise 4 Compatible Text File";
        public const string TEXTFILE_ENCODING = "Text File Encoding";
        /// <summary>
        /// Field Format: 'Codes(Classic Blaise), Values(Cameleon-SPSS like), Description
        /// </summary>
        public const string FIELDFORMAT = "Field Format";
        public const string TRAILINGSPACES = "Trailing Spaces";
        public const string LEADINGZEROS = "Leading Zeros";
        public const string REFUSALCHAR = "RefusalCharacter";
        public const string DONTKNOWCHAR = "DontKnowCharacter";
        public const string CREATEBDIX = "CreateBDIX";
        public const string INSTRUMENTID = "InstrumentID";
        public const string INSTRUMENTID_RELATIVE = "Instrument ID for relative data interface";

        public const string EXTERNAL_FILENAME = "ExternalFileName";

        /// <summary>
        /// UserName use with CATI Specifications
        /// </summary>
        public const string USERNAME = "UserName";

        /// <summary>
        /// password use with CATI Specifications to secure data source
        /// </summary>
        public const string PASSWORD = "PassWord";

        /// <summary>
        /// Plain column and field names in mixed case. The BC_ block further down repeats many of
        /// them upper-cased inside square brackets, e.g. DMKEY is "DMKey" and BC_DMKEY is
        /// "[DMKEY]".
        /// </summary>
        public const string DMKEY = "DMKey";
        public const string DMNAME = "DMName";
        public const string CHECKSUM = "CheckSum";
        public const string DPT = "Dpt";
        public const string FORMID = "FormID";
        public const string BEGINSTAMP = "BeginStamp";
        public const string ENDSTAMP = "EndStamp";
        public const string ADMINKEY = "AdminKey";
        public const string ISDATACOMPLETE = "IsDataComplete";
        public const string TIMECREATED = "TimeCreated";
        public const string METASTREAM = "MetaStream";
        public const string FILESTREAM = "FileStream";
        public const string FILEDATA = "FileData";
        public const string VALIDATIONSTATUS = "ValidationStatus";
        public const string DATAENTRYBEHAVIOUR = "DataEntryBehaviour";
        public const string MODE = "Mode";
        public const string ERRORCOUNT = "ErrorCount";
        public const string RESPONSESTATUS = "ResponseStatus";
        public const string SAVESTATUS = "SaveStatus";
        public const string HARDERRORCOUNT = "HardErrorCount";
        public const string SOFTERRORCOUNT = "SoftErrorCount";
        public const string ROUTEERRORCOUNT = "RouteErrorCount";
        public const string REMARKCOUNT = "RemarkCount";
        public const string DATASTREAMSTATUS = "DataStreamStatus";
        public const string FIELDID = "FieldId";
        public const string CHECKID = "CheckId";
        public const string CHECKKIND = "CheckKind";
        public const string STRINGDATA = "StringData";
        public const string INTEGERDATA = "IntegerData";
        public const string REALDATA = "RealData";
        public const string DATETIMEDATA = "DateTimeData";
        public const string BLOBDATA = "BlobData";
        public const string SPECIALANSWER = "SpecialAnswer";
        public const string CHECKSTATUS = "CheckStatus";
        public const string ISSUPPRESSED = "IsSuppressed";
        public const string ITEMID = "ItemID";
        public const string ITEMTYPE = "ItemType";
        public const string ITEMNAME = "ItemName";
        public const string TEXTTYPE = "TextType";
        public const string BINARYDATA = "BinaryData";
        public const string TEXTDATA = "TextData";
        public const string KEYNAME = "KeyName";
        public const string KEYVALUE = "KeyValue";
        public const string DATASTREAM = "DataStream";
        public const string GUID = "GUID";
        public const string DMLTTYPE = "DmlType";
        public const string POSITION = "Position";
        public const string TRIGRAMVALUE = "TrigramValue";
        public const string ARRAYINDEX = "ArrayIndex";
        public const string PROPERTYNAME = "PropertyName";

        /// <summary>
        /// Each bracketed identifier is a name in upper case enclosed in [ and ], and comparisons
        /// must match that exact form. Several, such as BC_COUNT, BC_DONTKNOWCOUNT and
        /// BC_REFUSALCOUNT, have no unbracketed twin above.
        /// </summary>
        public const string BC_DMKEY = "[DMKEY]";
        public const string BC_DMNAME = "[DMNAME]";
        public const string BC_COUNT = "[COUNT]";
        public const string BC_CHECKSUM = "[CHECKSUM]";
        public const string BC_DPT = "[DPT]";
        public const string BC_FORMID = "[FORMID]";
        public const string BC_BEGINSTAMP = "[BEGINSTAMP]";
        public const string BC_ENDSTAMP = "[ENDSTAMP]";
        public const string BC_ADMINKEY = "[ADMINKEY]";
        public const string BC_TIMECREATED = "[TIMECREATED]";
        public const string BC_METASTREAM = "[METASTREAM]";
        public const string BC_VALIDATIONSTATUS = "[VALIDATIONSTATUS]";
        public const string BC_DATAENTRYBEHAVIOUR = "[DATAENTRYBEHAVIOUR]";
        public const string BC_SAVESTATUS = "[SAVESTATUS]";
        public const string BC_ISDATACOMPLETE = "[ISDATACOMPLETE]";
        public const string BC_MODE = "[MODE]";
        public const string BC_ERRORCOUNT = "[ERRORCOUNT]";
        public const string BC_RESPONSESTATUS = "[RESPONSESTATUS]";

        public const string BC_REMARKCOUNT = "[REMARKCOUNT]";
        public const string BC_DONTKNOWCOUNT = "[DONTKNOWCOUNT]";
        public const string BC_REFUSALCOUNT = "[REFUSALCOUNT]";
        public const string BC_HARDERRORCOUNT = "[HARDERRORCOUNT]";
        public const string BC_SOFTERRORCOUNT = "[SOFTERRORCOUNT]";
        public const string BC_ROUTEERRORCOUNT = "[ROUTEERRORCOUNT]";
        public const string BC_DATASTREAMSTATUS = "[DATASTREAMSTATUS]";
        public const string BC_FIELDNAME = "[FIELDNAME]";
        public const string BC_FIELDID = "[FIELDID]";
        public const string BC_STRINGDATA = "[STRINGDATA]";
        public const string BC_INTEGERDATA = "[INTEGERDATA]";
        public const string BC_REALDATA = "[REALDATA]";
        public const string BC_DATETIMEDATA = "[DATETIMEDATA]";
        public const string BC_BLOBDATA = "[BLOBDATA]";
        /// <summary>
        /// The text is [SPECIALANSWER], the bracketed form of SPECIALANSWER, not of the constant's
        /// own name.
        /// </summary>
        public const string BC_FIELDSTATUS = "[SPECIALANSWER]";
        public const string BC_TEXTTYPE = "[TEXTTYPE]";
        public const string BC_ITEMTYPE = "[ITEMTYPE]";
        public const string BC_ITEMNAME = "[ITEMNAME]";
        public const string BC_TEXTDATA = "[TEXTDATA]";
        public const string BC_KEYNAME = "[KEYNAME]";
        public const string BC_KEYVALUE = "[KEYVALUE]";
        public const string BC_DATASTREAM = "[DATASTREAM]";

        /// <summary>
        /// From here the bracketed names are mostly not copies of the column names above. They
        /// cover versioning, aggregates, date and string functions, error kinds and structure
        /// names.
        /// </summary>
        public const string BC_VERSIONINGCOUNT = "[VERSIONINGCOUNT]";
        /// <summary>
        /// The text is two tokens joined by an equals sign, equal to BC_BEGINSTAMP + "=" + BC_MAX:
        /// "[BEGINSTAMP]" followed by "=[MAX]".
        /// </summary>
        public const string BC_MAXBEGINSTAMP = "[BEGINSTAMP]=[MAX]";
        /// <summary>
        /// Likewise this equals BC_ENDSTAMP + "&lt;" + BC_MAXVERSIONSTAMP, and the
        /// [MAXVERSIONSTAMP] token also stands alone as the next constant.
        /// </summary>
        public const string BC_HISTORICALVERSION = "[ENDSTAMP]<[MAXVERSIONSTAMP]";
        public const string BC_MAXVERSIONSTAMP = "[MAXVERSIONSTAMP]";
        public const string BC_GUID = "[GUID]";
        public const string BC_DMLTYPE = "[DMLTYPE]";
        public const string BC_SEARCHARGUMENT = "[SEARCHARGUMENT]";
        public const string BC_ROWNUMBER = "[ROWNUMBER]";
        /// <summary>
        /// Aggregate tokens. BC_MAX here is the same text that ends BC_MAXBEGINSTAMP.
        /// </summary>
        public const string BC_SUM = "[SUM]";
        public const string BC_MAX = "[MAX]";
        public const string BC_MIN = "[MIN]";
        public const string BC_AVG = "[AVG]";
        public const string BC_WEEK = "[WEEK]";
        public const string BC_DAY = "[DAY]";
        public const string BC_WEEKDAY = "[WEEKDAY]";
        public const string BC_MONTH = "[MONTH]";
        public const string BC_YEAR = "[YEAR]";
        public const string BC_TIME = "[TIME]";
        public const string BC_DATE = "[DATE]";
        public const string BC_SUBSTRING = "[SUBSTRING]";
        public const string BC_VAR = "[VAR]";
        public const string BC_REMARKED = "[REMARKED]";
        public const string BC_ERRORIDENT = "[ERRORIDENT]";
        public const string BC_ERRORHARD = "[ERRORHARD]";
        public const string BC_ERRORSOFT = "[ERRORSOFT]";
        public const string BC_ERRORROUTE = "[ERRORROUTE]";
        public const string BC_METATABLES = "[METATABLES]";

        /// <summary>
        /// Unlike the BC_ values, this is neither bracketed nor a single name: it is the literal
        /// text COUNT(*), with parentheses and an asterisk.
        /// </summary>
        public const string COUNTSTAR = "COUNT(*)";

        /// <summary>
        /// Both strings carry single quotes inside them, so their length is the word plus two. For
        /// example, REFUSALSTR is seven letters plus two quotes, nine chars, and DONTKNOWSTR is
        /// ten.
        /// </summary>
        public const string DONTKNOWSTR = "'DONTKNOW'";
        public const string REFUSALSTR = "'REFUSAL'";

        public const string BC_INDEPTH_STRUCTURE = "[INDEPTH_STRUCTURE]";
        public const string BC_STREAM_STRUCTURE = "[STREAM_STRUCTURE]";
        public const string BC_FLAT_STRUCTURE = "[FLAT_STRUCTURE]";
        public const string BC_BLAISE_DATASET = "[BLAISE_DATASET]";

        /// <summary>
        /// A one-character backtick string rather than a char, so it concatenates directly:
        /// IDENTIFIER_QUOTE + "x" + IDENTIFIER_QUOTE gives `x`.
        /// </summary>
        public const string IDENTIFIER_QUOTE = "`";
        public const string PRIMARY = "PRIMARY";

        /// <summary>
        /// Numeric defaults. As int consts they are copied into using assemblies at compile time,
        /// just like the string consts.
        /// </summary>
        public const int DEFAULT_LIMIT = 1000;
        public const int DEFAULT_POOLSIZE = 50;

        /// <summary>
        /// XML names: one collection element name, three local names and three namespace texts.
        /// </summary>
        public const string XML_DATARECORD_COLLECTION_NAME = "Dataset";
        public const string XML_LOCALNAME_BLAISE = "blaise";
        public const string XML_LOCALNAME_XSI = "xsi";
        public const string XML_LOCALNAME_SCHEMA = "schemaLocation";
        public const string XML_URI_BLAISE = "http://namespaces.survey.example/Blaise/BlaiseTypes";
        /// <summary>
        /// The standard XML Schema instance namespace, which also forms the first part of
        /// XML_URI_SCHEMA below.
        /// </summary>
        public const string XML_URI_XSI = "http://www.w3.org/2001/XMLSchema-instance";
        /// <summary>
        /// Contains a {0} composite-format placeholder. string.Format with a name N gives the XSI
        /// namespace, one space, then N.xsd, which is the namespace-and-file pairing an
        /// xsi:schemaLocation value holds.
        /// </summary>
        public const string XML_URI_SCHEMA = "http://www.w3.org/2001/XMLSchema-instance {0}.xsd";

        /// <summary>
        /// Unlike the consts and readonly fields, these two are ordinary statics: any code can
        /// assign them, and every later reader sees the new value. As DateTime values they are
        /// value types, so reading one gives a copy.
        /// </summary>
        public static DateTime MIN_BEGIN_STAMP = new DateTime(1753, 1, 1);
        /// <summary>
        /// DateTime.MaxValue is the largest value a DateTime can hold, so no other stamp compares
        /// greater than it.
        /// </summary>
        public static DateTime MAX_BEGIN_STAMP = DateTime.MaxValue;

    }
}
