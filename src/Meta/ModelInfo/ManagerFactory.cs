/*
 * Opens one metadata file through a data-layer factory and hands out business-level managers that
 * each wrap the matching data-layer manager. Every manager property builds a new wrapper on each
 * access, so wrappers hold no state of their own between calls. The constructor reads the stored
 * version through EntityInfoManager, which for model files goes through the process-wide
 * ModelInfoCache. Writes are bracketed by BeginWrite followed by CommitWrite or RollBackWrite, all
 * passed straight to the data-layer factory.
 */
using System;

namespace PritaNor.Blaise.Meta.ModelInfo
{
    public class ManagerFactory
    {
        private DataLayer.ManagerFactory _dataManagerFactory;
        private string _fileName;

        public ManagerFactory(string fileName, bool readOnly = true)
        {
            _fileName = fileName;
            _dataManagerFactory = new DataLayer.ManagerFactory(fileName, true, true, readOnly);

            // A new file has no stored entity info to read yet, so NewLayout is set only for an
            // existing file, from its stored version compared with EntityInfo.NewLayoutVersion.
            // Version can only be read after _dataManagerFactory is assigned, which is why this
            // step comes last.
            if (!_dataManagerFactory.IsNew)
                _dataManagerFactory.NewLayout = this.Version >= EntityInfo.NewLayoutVersion;
        }

        public void BeginWrite()
        {
            _dataManagerFactory.BeginWrite();
        }

        public void CommitWrite()
        {
            _dataManagerFactory.CommitWrite();
        }

        public void RollBackWrite()
        {
            _dataManagerFactory.RollBackWrite();
        }

        public ModelInfoManager ModelInfoManager
        {
            // The ModelInfoManager constructor throws ArgumentException if the data layer supplies
            // no model manager.
            get { return new ModelInfoManager(_dataManagerFactory.ModelInfoManager, this, _fileName); }
        }

        public LibraryInfoManager LibraryInfoManager
        {
            get { return new LibraryInfoManager(_dataManagerFactory.LibraryInfoManager, _fileName); }
        }

        public IEntityInfoManager EntityInfoManager
        {
            get
            {
                var entityInfoManager = _dataManagerFactory.EntityManager;
                // Which wrapper is built depends on the runtime type of the data-layer manager: a
                // model manager is wrapped as ModelInfoManager, and anything else is cast to a
                // library manager.
                if (entityInfoManager is global::PritaNor.Blaise.Meta.ModelInfo.DataLayer.ModelInfoManager)
                    return new ModelInfoManager(entityInfoManager as global::PritaNor.Blaise.Meta.ModelInfo.DataLayer.ModelInfoManager, this, _fileName);
                else
                    return new LibraryInfoManager(entityInfoManager as global::PritaNor.Blaise.Meta.ModelInfo.DataLayer.LibraryInfoManager, _fileName);
            }
        }

        public DataEntrySettingsInfoManager DataEntrySettingsInfoManager
        {
            get { return new DataEntrySettingsInfoManager(_dataManagerFactory.DataEntrySettingsInfoManager); }
        }

        public PageInfoManager PageInfoManager
        {
            get { return new PageInfoManager(_dataManagerFactory.PageInfoManager, _dataManagerFactory.FieldPageMappingInfoManager); }
        }

        public CheckDefinitionInfoManager CheckDefinitionInfoManager
        {
            get { return new CheckDefinitionInfoManager(_dataManagerFactory.CheckDefinitionInfoManager); }
        }

        public ClassificationItemInfoManager ClassificationItemInfoManager
        {
            get { return new ClassificationItemInfoManager(_dataManagerFactory.ClassificationItemInfoManager); }
        }

        public LayoutSetGroupInfoManager LayoutSetGroupInfoManager
        {
            // The group manager is given its own new LayoutSetInfoManager from this factory.
            get { return new LayoutSetGroupInfoManager(_dataManagerFactory.LayoutSetGroupInfoManager, this.LayoutSetInfoManager); }
        }

        public LayoutSetInfoManager LayoutSetInfoManager
        {
            get { return new LayoutSetInfoManager(_dataManagerFactory.LayoutSetInfoManager); }
        }

        public LanguageInfoManager LanguageInfoManager
        {
            get { return new LanguageInfoManager(_dataManagerFactory.LanguageInfoManager); }
        }

        public CategoryInfoManager CategoryInfoManager
        {
            get { return new CategoryInfoManager(_dataManagerFactory.CategoryInfoManager); }
        }

        public CustomPageInfoManager CustomPageInfoManager
        {
            get
            {
                var customPageInfoDataManager = _dataManagerFactory.CustomPageInfoManager;
                // Returns null when the data layer has no custom page manager, so callers must
                // check for null before using it.
                return customPageInfoDataManager == null ? null : new CustomPageInfoManager(customPageInfoDataManager, _dataManagerFactory.ErrorPageMappingInfoManager);
            }
        }

        public DatamodelDefinitionInfoManager DatamodelDefinitionInfoManager
        {
            get
            {
                var dataModelDefinitionInfoManager = _dataManagerFactory.DatamodelDefinitionInfoManager;
                // Returns null when the data layer has no datamodel definition manager.
                return dataModelDefinitionInfoManager == null ? null : new DatamodelDefinitionInfoManager(dataModelDefinitionInfoManager);
            }
        }

        public int Version
        {
            get
            {
                // The entity info is read again on every access; for a model file, repeated reads
                // are served from ModelInfoCache.
                var metaInfo = this.EntityInfoManager.ReadEntityInfo();
                return metaInfo.Version;
            }
        }

        public bool ContainsDataContracts
        {
            // True only when the stored version is below EntityInfo.NoDataContractsVersion.
            get { return this.Version < EntityInfo.NoDataContractsVersion; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

    }

}
