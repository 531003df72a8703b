namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines the file extensions of files that are used in the Blaise development environment.
    /// </summary>
    public static class FileExtensions
    {
        #region Runtime

        /// <summary>
        /// Blaise package file
        /// </summary>
        public const string Package = ".bpkg";

        /// <summary>
        /// Blaise multi package file
        /// </summary>
        public const string MultiPackage = ".mbpkg";

        #endregion

        #region Datamodel

        /// <summary>
        /// A datamodel source file
        /// </summary>
        public const string DatamodelSource = ".blax";

        /// <summary>
        /// The compiled datamodel
        /// </summary>
        public const string CompiledDatamodel = ".bmix";

        /// <summary>
        /// A compiled library (item type library, subroutine library)
        /// </summary>
        public const string CompiledLibrary = ".blix";

        #endregion

        #region Databases

        /// <summary>
        /// A Binary Blaise Database
        /// </summary>
        public const string Database = ".bdbx";

        /// <summary>
        /// A Blaise Database View
        /// </summary>
        public const string DatabaseView = ".bdvx";

        /// <summary>
        /// A Data Interface for a General Database (.bdbx)
        /// </summary>
        public const string GeneralDataInterface = ".bgdi";

        /// <summary>
        /// A Data Interface for a Session Database (.blss)
        /// </summary>
        public const string SessionDataInterface = ".bsdi";

        /// <summary>
        /// A Data Interface for a Audit Trail Database (.blat)
        /// </summary>
        public const string AuditTrailDataInterface = ".badi";

        /// <summary>
        /// A Data Interface for a CATI Database (.blcd)
        /// </summary>
        public const string CatiDataInterface = ".bcdi";

        /// <summary>
        /// A Data Interface
        /// </summary>
        public const string DataInterface = ".bdix";

        #endregion

        #region Data Entry

        /// <summary>
        /// A include source file
        /// </summary>
        public const string IncludeSource = ".incx";

        /// <summary>
        /// A Blaise interview settings file
        /// </summary>
        public const string InterviewSettings = ".iset";

        /// <summary>
        /// A Blaise data entry settings file
        /// </summary>
        public const string DataEntrySettings = ".blax.settings";

        /// <summary>
        /// A Blaise layout specification file
        /// </summary>
        public const string Layoutmodel = ".blax.layout";

        #endregion

        #region Shared

        /// <summary>
        /// The extension of a libray file
        /// </summary>
        public const string LibrarySource = ".libx";

        /// <summary>
        /// A SPKG specification file
        /// </summary>
        public const string PackageSpecification = ".bcps";

        /// <summary>
        /// A CATI specification file
        /// </summary>
        public const string CATISpecification = ".btrx";

        /// <summary>
        /// A Blaise resource file
        /// </summary>
        public const string ResourceDatabase = ".blrd";

        #endregion

        #region Other types

        /// <summary>
        /// A Sql server script
        /// </summary>
        public const string Sql = ".sql";

        /// <summary>
        /// A Sql server log file
        /// </summary>
        public const string SqlLog = ".sqllog";

        /// <summary>
        /// A generic text (log) file
        /// </summary>
        public const string Text = ".txt";

        #endregion

        #region IDE

        /// <summary>
        /// A blaise solution
        /// </summary>
        public const string Solution = ".bsol";

        /// <summary>
        /// A blaise project
        /// </summary>
        public const string Project = ".bproj";

        /// <summary>
        /// A blaise backup file
        /// </summary>
        public const string Backup = ".backup";

        /// <summary>
        /// Blaise ClickOnce setups for Silverlight applications have .xap extenstions
        /// </summary>
        public const string SilverlightApplication = ".xap";

        /// <summary>
        /// Blaise ClickOnce setups for web applications have .html extenstions
        /// </summary>
        public const string Web = ".html";

        /// <summary>
        /// A text snippet
        /// </summary>
        public const string Snippet = ".snippet";

        #endregion

        #region ClickOnce

        /// <summary>
        /// A manifest file
        /// </summary>
        public const string Manifest = ".manifest";

        #endregion

        #region General

        /// <summary>
        /// A single question file
        /// </summary>
        public const string Sup = ".sup";

        /// <summary>
        /// An xml file
        /// </summary>
        public const string XML = ".xml";

        /// <summary>
        /// A server file
        /// </summary>
        public const string Asp = ".aspx";

        /// <summary>
        /// An auxilary file
        /// </summary>
        public const string Aux = ".aux";

        /// <summary>
        /// A compressed file
        /// </summary>
        public const string Zip = ".zip";

        /// <summary>
        /// A field properties file
        /// </summary>
        public const string FieldProperties = ".fps";

        #endregion

        #region Blaise 4

        /// <summary>
        /// A Blaise 4 OleDB interface
        /// </summary>
        public const string Blaise4_oledb_interface = ".boi";

        /// <summary>
        /// A Blaise 4 database
        /// </summary>
        public const string Blaise4_database = ".bdb";

        /// <summary>
        /// A Blaise 4 compiled datamodel
        /// </summary>
        public const string Blaise4_datamodel = ".bmi";

        /// <summary>
        /// A Blaise 4 datamodel file
        /// </summary>
        public const string Blaise4_datamodelSource = ".bla";

        /// <summary>
        /// A Blaise 4 library
        /// </summary>
        public const string Blaise4_librarySource = ".lib";

        /// <summary>
        /// A Blaise 4 project file
        /// </summary>
        public const string Blaise4_project = ".bpf";

        /// <summary>
        /// A Blaise 4 mode library
        /// </summary>
        public const string Blaise4_modeLibrary = ".bml";

        /// <summary>
        /// A Blaise 4 manipula source file
        /// </summary>
        public const string Blaise4_manipulaSource = ".man";

        /// <summary>
        /// A Blaise 4 CATI specification
        /// </summary>
        public const string Blaise4_CATISpecification = ".btr";

        /// <summary>
        /// A Blaise 4 openfields definition file
        /// </summary>
        public const string Blaise4_openFields = ".opn";

        #endregion

        #region Manipula

        /// <summary>
        /// A manipula setup source
        /// </summary>
        public const string ManipulaSetupSource = ".manx";

        /// <summary>
        /// A compiled manipula setup
        /// </summary>
        public const string CompiledManipulaSetup = ".msux";

        /// <summary>
        /// A manipula setup package
        /// </summary>
        public const string ManipulaPackage = ".mpkg";

        #endregion
    }

    /// <summary>
    /// Defines the names of the types of fiels used in shell commandline 'New' dialogs
    /// </summary>
    public static class FileTypeNames
    {
        /// <summary>
        /// A datamodel source file
        /// </summary>
        public const string DatamodelSource = "Blaise Datamodel Source";

        /// <summary>
        /// The compiled datamodel
        /// </summary>
        public const string CompiledDatamodel = "Blaise Compiled Datamodel";

        /// <summary>
        /// The compiled library
        /// </summary>
        public const string CompiledLibrary = "Blaise Compiled Library";

        /// <summary>
        /// A Blaise Database
        /// </summary>
        public const string Database = "Blaise Database";

        /// <summary>
        /// A Database View
        /// </summary>
        public const string DatabaseView = "Blaise Database View";

        /// <summary>
        /// A Data Interface
        /// </summary>
        public const string DataInterface = "Blaise Data Interface";

        /// <summary>
        /// A include source file
        /// </summary>
        public const string IncludeSource = "Blaise Include Source";

        /// <summary>
        /// The name of an interview settings file
        /// </summary>
        public const string InterviewSettings = "Blaise Interview Settings";

        /// <summary>
        /// The name of a layoutmodel file
        /// </summary>
        public const string Layoutmodel = "Blaise Layout Specification";

        /// <summary>
        /// The name of a datamodel settings file
        /// </summary>
        public const string DataEntrySettings = "Blaise Data Entry Settings";

        /// <summary>
        /// The name of a library file
        /// </summary>
        public const string LibrarySource = "Blaise Library";

        /// <summary>
        /// The name of a Blaise resource file
        /// </summary>
        public const string ResourceDatabase = "Blaise Resource Database";

        /// <summary>
        /// The name of a package specification file
        /// </summary>
        public const string PackageSpecification = "Blaise Package Specification";

        /// <summary>
        /// The name of a CATI specification file
        /// </summary>
        public const string CATISpecification = "Blaise CATI Survey Specification";

        /// <summary>
        /// The name of a SQL Server file
        /// </summary>
        public const string Sql = "SQL Source";

        /// <summary>
        /// The name of a text file
        /// </summary>
        public const string Text = "Text";

        /// <summary>
        /// The name of a blaise file
        /// </summary>
        public const string Solution = "Blaise Solution";

        /// <summary>
        /// The name of a blaise file
        /// </summary>
        public const string Project = "Blaise Project";

        /// <summary>
        /// The name of an Audit Trail Data Interface
        /// </summary>
        public const string AuditTrailDataInterface = "Audit Trail Data Interface";

        /// <summary>
        /// The name of a Session Data Interface
        /// </summary>
        public const string SessionDataInterface = "Session Data Interface";

        /// <summary>
        /// The name of a Cati Data Interface
        /// </summary>
        public const string CatiDataInterface = "Cati Data Interface";

        #region Blaise 4

        /// <summary>
        /// A Blaise 4 OleDB interface
        /// </summary>
        public const string Blaise4_oledb_interface = "Blaise OLE DB Interface";

        /// <summary>
        /// The name of a Blaise database file
        /// </summary>
        public const string Blaise4_database = "Blaise 4.x Database";

        /// <summary>
        /// The name of a compiled datamodel file
        /// </summary>
        public const string Blaise4_datamodel = "Blaise 4.x Compiled Datamodel";

        #endregion

        #region Manipula

        /// <summary>
        /// The name of a manipula source file
        /// </summary>
        public const string ManipulaSource = "Blaise Manipula Source";

        #endregion


    }
}
