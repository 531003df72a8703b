/*
 * Reads and writes a data model's metadata through the data-layer manager and keeps ModelInfoCache
 * in step, keyed by this file name. Data moves between the data-layer ModelInfo and the business
 * ModelInfo through two Copy overloads. Each overload copies the scalar fields and then hands each
 * collection to the matching sub-manager obtained from the shared ManagerFactory.
 */
using System;

namespace PritaNor.Blaise.Meta.ModelInfo
{
    public class ModelInfoManager : EntityInfoManager, IModelInfoManager, IEntityInfoManager
    {
        private DataLayer.ModelInfoManager _dataManager;
        private ManagerFactory _managerFactory;
        private string _fileName;

        internal ModelInfoManager(DataLayer.ModelInfoManager dataManager, ManagerFactory managerFactory, string fileName)
        {
            if (dataManager == null)
                throw new ArgumentException(fileName + " is not a datamodel");

            _dataManager = dataManager;
            _managerFactory = managerFactory;
            _fileName = fileName;
        }

        public ModelInfo ReadModelInfo()
        {
            // A cached entry that is not a ModelInfo is reloaded from the data layer.
            ModelInfo modelInfo = LoadMetaFromCache() as ModelInfo;
            if (modelInfo == null)
            {
                // Only a cache miss reaches the data layer; the object returned afterwards is the
                // cached instance itself, so later readers of the same file see any changes a
                // caller makes to it.
                var businessLogicModelInfo = _dataManager.ReadModelInfo();

                modelInfo = new ModelInfo();
                Copy(businessLogicModelInfo, modelInfo);
                SaveMetaToCache(modelInfo);
            }
            return modelInfo;
        }

        private IModelInfo LoadMetaFromCache()
        {
            return ModelInfoCache.Instance.ReadMeta(_fileName) as IModelInfo;
        }

        private void SaveMetaToCache(IModelInfo modelInfo)
        {
            ModelInfoCache.Instance.WriteMeta(_fileName, modelInfo);
        }

        /// <summary>
        /// The caller's object is cached by reference after the data-layer write. A later
        /// ReadModelInfo returns that same instance if it is a ModelInfo, and otherwise reloads
        /// from the data layer. If the data-layer write throws, the cache keeps its previous entry.
        /// </summary>
        public void WriteModelInfo(IModelInfo businessLogicModelInfo)
        {
            var dataModelInfo = new DataLayer.ModelInfo();
            Copy(businessLogicModelInfo, dataModelInfo);
            _dataManager.WriteModelInfo(dataModelInfo);

            SaveMetaToCache(businessLogicModelInfo);
        }

        private void Copy(DataLayer.ModelInfo source, ModelInfo destination)
        {
            destination.MetaXml = source.MetaXml;
            destination.PreparedMetaXml = source.PreparedMetaXml;
            destination.Version = source.Version;
            destination.SpecialBuild = source.SpecialBuild;
            destination.LayoutXml = source.LayoutXml;
            destination.Configuration = source.Configuration;

            // Each access to a manager property on _managerFactory builds a new sub-manager, which
            // is used for this one collection copy.
            _managerFactory.DataEntrySettingsInfoManager.Copy(source.DataEntrySettings, destination.DataEntrySettings);
            _managerFactory.LanguageInfoManager.Copy(source.Languages, destination.Languages);
            _managerFactory.LayoutSetGroupInfoManager.Copy(source.LayoutSetGroups, destination.LayoutSetGroups);
            _managerFactory.LayoutSetInfoManager.Copy(source.LayoutSets, destination.LayoutSets);
        }

        private void Copy(IModelInfo source, DataLayer.ModelInfo destination)
        {
            destination.MetaXml = source.MetaXml;
            destination.PreparedMetaXml = source.PreparedMetaXml;
            destination.SpecialBuild = source.SpecialBuild;
            destination.LayoutXml = source.LayoutXml;
            destination.Version = source.Version;
            destination.Configuration = source.Configuration;

            _managerFactory.DataEntrySettingsInfoManager.Copy(source.DataEntrySettings, destination.DataEntrySettings);
            _managerFactory.LanguageInfoManager.Copy(source.Languages, destination.Languages);
            _managerFactory.LayoutSetGroupInfoManager.Copy(source.LayoutSetGroups, destination.LayoutSetGroups);
            _managerFactory.LayoutSetInfoManager.Copy(source.LayoutSets, destination.LayoutSets);
        }

        /// <summary>
        /// Gives the base entity interface the full model record, including the cache behaviour of
        /// ReadModelInfo.
        /// </summary>
        public override IEntityInfo ReadEntityInfo()
        {
            return ReadModelInfo();
        }
    }
}
