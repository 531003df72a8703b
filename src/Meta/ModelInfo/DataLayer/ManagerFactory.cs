/*
 * Opens one SQLiteConnection for a metadata file and hands out lazily created managers that all
 * share it. The file extension picks the entity manager: a .blix file gets a LibraryInfoManager,
 * and any other file gets a ModelInfoManager. Some managers are produced only when the file
 * already existed, or when the NewLayout or HasSpecificErrorPages flags are set; otherwise their
 * properties return null. For a file that does not exist yet, the constructor reads the relevant
 * properties up front so those managers are built while isnew is true. BeginWrite, CommitWrite and
 * RollBackWrite control a transaction on the shared connection.
 */
using System;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public class ManagerFactory
    {
        /// <summary>
        /// The single connection passed to every manager this factory creates; the transaction
        /// methods act on it.
        /// </summary>
        private ConnectionBase              _connection;
        /// <summary>
        /// True when the file did not exist at construction; it is assigned only in the
        /// constructor, so it holds for the factory's lifetime.
        /// </summary>
        private bool                        _isnew;
        /// <summary>
        /// Assigned before any manager is built, so PageInfoManager and the NewLayout-gated getters
        /// see it on first use.
        /// </summary>
        private bool                        _newLayout;
        private string                      _fileName;
        private EntityManager               _entityManager;
        private DataEntrySettingsInfoManager _dataEntrySettingsInfoManager;
        private FieldPageMappingInfoManager _fieldPageMappingInfoManager;
        private PageInfoManager             _pageInfoManager;
        private CheckDefinitionInfoManager  _checkDefinitionInfoManager;
        private ClassificationItemInfoManager _classificationItemInfoManager;
        private LanguageInfoManager         _languageInfoManager;
        private LayoutSetGroupInfoManager   _layoutSetGroupInfoManager;
        private LayoutSetInfoManager        _layoutSetInfoManager;
        private CategoryInfoManager _categoryInfoManager;
        private CustomPageInfoManager       _customPageInfoManager;
        private DatamodelDefinitionInfoManager _datamodelDefinitionManager;
        private ErrorPageMappingInfoManager _errorPageMappingInfoManager;

        /// <summary>
        /// Gates creation of ErrorPageMappingInfoManager, and is copied onto CustomPageInfoManager
        /// when changed.
        /// </summary>
        private bool                        _hasSpecificErrorPages;

        /// <summary>
        /// readOnly appends a read-only option to the connection string: for fileName "model.db"
        /// the string becomes "data source=model.db; read only=true", and otherwise "data
        /// source=model.db".
        /// </summary>
        public ManagerFactory(string fileName, bool newLayout, bool hasSpecificErrorPages, bool readOnly)
        {
            string connectionString = string.Empty;
            if (readOnly)
            {
                connectionString = string.Format("data source={0}; read only=true", fileName);
            }
            else
            {
                connectionString = string.Format("data source={0}", fileName);
            }

            this._connection     = new SQLiteConnection(connectionString, true);
            // Newness is judged by whether the file exists now, before any manager has been
            // created on the connection.
            this._isnew          = !System.IO.File.Exists(fileName);
            this._fileName       = fileName;
            this._newLayout      = newLayout;
            this._hasSpecificErrorPages = hasSpecificErrorPages;

            // On a new file, reading these properties forces construction now with isnew true. The
            // data entry settings, language and layout set getters are not read here, because they
            // return null on a new file; ModelInfoManager creates its own instances of those
            // instead.
            if (this._isnew)
            {
                EntityManager manager = EntityManager;
                var categoryInfoManager = this.CategoryInfoManager;
                var classificationItemInfoManager = this.ClassificationItemInfoManager;
                // The page, mapping, check, custom page, definition and error page managers are
                // touched only for a model file, not for a .blix library. The custom page and
                // definition getters still return null unless NewLayout is set, and the error page
                // getter returns null unless HasSpecificErrorPages is set.
                if (manager is ModelInfoManager)
                {
                    var pageInfoManager = this.PageInfoManager;
                    var fieldPageMappingInfoManager = this.FieldPageMappingInfoManager;
                    var checkDefinitionInfoManager = this.CheckDefinitionInfoManager;
                    var customPageInfoManager = this.CustomPageInfoManager;
                    var datamodelDefinitionInfoManager = this.DatamodelDefinitionInfoManager;
                    var errorPageMappingInfoManager = this.ErrorPageMappingInfoManager;
                }
            }
        }

        public bool                         IsNew
        {
            get
            {
                return this._isnew;
            }
        }

        /// <summary>
        /// A change is pushed into an already-created PageInfoManager; one created later reads the
        /// new value in its constructor. CustomPageInfoManager and DatamodelDefinitionInfoManager
        /// stay cached once created, so clearing the flag later does not drop them, while setting
        /// it lets the next getter call create them.
        /// </summary>
        public bool                         NewLayout
        {
            get
            {
                return _newLayout;
            }
            set
            {
                if (this._newLayout != value)
                {
                    this._newLayout = value;

                    if (this._pageInfoManager != null)
                        this._pageInfoManager.NewLayout = value;
                }
            }
        }

        /// <summary>
        /// A change is copied only to an existing CustomPageInfoManager.
        /// ErrorPageMappingInfoManager is gated by this flag when it is created, and stays cached
        /// once built.
        /// </summary>
        public bool                         HasSpecificErrorPages
        {
            get
            {
                return _hasSpecificErrorPages;
            }
            set
            {
                if (this._hasSpecificErrorPages != value)
                {
                    this._hasSpecificErrorPages = value;

                    if (this._customPageInfoManager != null)
                        this._customPageInfoManager.HasSpecificErrorPages = value;
                }
            }
        }

        /// <summary>
        /// All managers share this connection, so writes made through any of them between
        /// BeginWrite and CommitWrite or RollBackWrite fall in one transaction.
        /// </summary>
        public void     BeginWrite()
        {
            this._connection.BeginTransaction();
        }

        public void CommitWrite()
        {
            this._connection.CommitTransaction();
        }

        public void RollBackWrite()
        {
            this._connection.RollbackTransaction();
        }

        /// <summary>
        /// Null when the file is a .blix library, because the entity manager is then a
        /// LibraryInfoManager.
        /// </summary>
        public ModelInfoManager ModelInfoManager
        {
            get
            {
                return this.EntityManager as ModelInfoManager;
            }
        }

        /// <summary>
        /// Null for any file without the .blix extension.
        /// </summary>
        public LibraryInfoManager LibraryInfoManager
        {
            get
            {
                return this.EntityManager as LibraryInfoManager;
            }
        }

        public EntityManager                EntityManager
        {
            get
            {
                if (this._entityManager == null)
                {
                    // Case-insensitive match on the last extension only: "lib.BLIX" selects the
                    // library manager, while "lib.blix.bak" has extension ".bak" and gets a
                    // ModelInfoManager.
                    if (String.Equals(".blix", System.IO.Path.GetExtension(this._fileName), StringComparison.OrdinalIgnoreCase))
                    {
                        this._entityManager = new LibraryInfoManager(this._connection, this._isnew);
                    }
                    else
                    {
                        this._entityManager = new ModelInfoManager(this._connection, this._isnew);
                    }
                }
                return this._entityManager;
            }
        }

        public DataEntrySettingsInfoManager DataEntrySettingsInfoManager
        {
            get
            {
                // Created only for an existing file. On a new file this returns null on every
                // call, because _isnew never changes after construction.
                if ((this._dataEntrySettingsInfoManager == null) && (!this._isnew))
                {
                    this._dataEntrySettingsInfoManager = new DataEntrySettingsInfoManager(this._connection, this._isnew);
                    this._dataEntrySettingsInfoManager.FileName = this._fileName;
                }
                return this._dataEntrySettingsInfoManager;
            }
        }

        public LanguageInfoManager          LanguageInfoManager
        {
            get
            {
                // Same rule as DataEntrySettingsInfoManager: null for a new file.
                if ((this._languageInfoManager == null) && (!this._isnew))
                {
                    this._languageInfoManager = new LanguageInfoManager(this._connection, this._isnew);
                }
                return this._languageInfoManager;
            }
        }

        public LayoutSetGroupInfoManager   LayoutSetGroupInfoManager
        {
            get
            {
                // Null for a new file; ModelInfoManager holds its own instance for reading and
                // writing the groups.
                if ((this._layoutSetGroupInfoManager == null) && (!this._isnew))
                {
                    this._layoutSetGroupInfoManager = new LayoutSetGroupInfoManager(this._connection, this._isnew);
                }
                return this._layoutSetGroupInfoManager;
            }
        }

        public LayoutSetInfoManager         LayoutSetInfoManager
        {
            get
            {
                // Null for a new file, like the other layout and settings getters.
                if ((this._layoutSetInfoManager == null) && (!this._isnew))
                {
                    this._layoutSetInfoManager = new LayoutSetInfoManager(this._connection, this._isnew);
                }
                return this._layoutSetInfoManager;
            }
        }

        public FieldPageMappingInfoManager  FieldPageMappingInfoManager
        {
            get
            {
                // Created whether or not the file is new, unlike the settings, language and layout
                // managers.
                if (this._fieldPageMappingInfoManager == null)
                {
                    this._fieldPageMappingInfoManager = new FieldPageMappingInfoManager(this._connection, this._isnew);
                    this._fieldPageMappingInfoManager.FileName = this._fileName;
                }
                return this._fieldPageMappingInfoManager;
            }
        }

        public PageInfoManager              PageInfoManager
        {
            get
            {
                if (this._pageInfoManager == null)
                {
                    // Takes the current NewLayout value, which decides the page table's columns
                    // and which Add overload the manager accepts.
                    this._pageInfoManager = new PageInfoManager(this._connection, this._isnew, this._newLayout);
                }
                return this._pageInfoManager;
            }
        }

        public CheckDefinitionInfoManager   CheckDefinitionInfoManager
        {
            get
            {
                if (this._checkDefinitionInfoManager == null)
                {
                    this._checkDefinitionInfoManager = new CheckDefinitionInfoManager(this._connection, this._isnew);
                    this._checkDefinitionInfoManager.FileName = this._fileName;
                }
                return this._checkDefinitionInfoManager;
            }
        }

        public ClassificationItemInfoManager ClassificationItemInfoManager
        {
            get
            {
                if (this._classificationItemInfoManager == null)
                {
                    this._classificationItemInfoManager = new ClassificationItemInfoManager(this._connection, this._isnew);
                }
                return this._classificationItemInfoManager;
            }
        }

        public CategoryInfoManager CategoryInfoManager
        {
            get
            {
                if (this._categoryInfoManager == null)
                {
                    this._categoryInfoManager = new CategoryInfoManager(this._connection, this._isnew);
                    this._categoryInfoManager.FileName = this._fileName;
                }
                return this._categoryInfoManager;
            }
        }

        public CustomPageInfoManager CustomPageInfoManager
        {
            get
            {
                // Returns null while NewLayout is false. The check reads the property, so
                // switching the flag to true later allows creation on the next call.
                if ((this._customPageInfoManager == null) && (this.NewLayout))
                {
                    this._customPageInfoManager = new CustomPageInfoManager(this._connection, this._isnew);
                    this._customPageInfoManager.FileName = this._fileName;
                }
                return this._customPageInfoManager;
            }
        }

        public DatamodelDefinitionInfoManager DatamodelDefinitionInfoManager
        {
            get
            {
                // Same NewLayout gate as CustomPageInfoManager.
                if ((this._datamodelDefinitionManager == null) && (this.NewLayout))
                {
                    this._datamodelDefinitionManager = new DatamodelDefinitionInfoManager(this._connection, this._isnew);
                    this._datamodelDefinitionManager.FileName = this._fileName;
                }
                return this._datamodelDefinitionManager;
            }
        }

        public ErrorPageMappingInfoManager ErrorPageMappingInfoManager
        {
            get
            {
                // Stays null unless HasSpecificErrorPages is true on the first call that finds no
                // cached instance.
                if ((this._errorPageMappingInfoManager == null) && (this.HasSpecificErrorPages))
                {
                    this._errorPageMappingInfoManager = new ErrorPageMappingInfoManager(this._connection, this._isnew);
                }
                return this._errorPageMappingInfoManager;
            }
        }
    }
}
