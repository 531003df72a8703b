/*
 * Declares the read-only shape of stored metadata (meta XML, prepared meta XML, version, special
 * build, configuration) and a model form that adds settings, languages, layout sets and layout
 * XML. It also declares the manager contracts that read and write these records.
 */
using System;

namespace PritaNor.Blaise.Meta.ModelInfo
{
    public interface IEntityInfo
    {
        byte[] MetaXml { get; }
        byte[] PreparedMetaXml { get; }
        int Version { get; }
        string SpecialBuild { get; }
        string Configuration { get; }
    }

    public interface IEntityInfoManager
    {
        IEntityInfo ReadEntityInfo();
        bool ExtractOldMetaFile(IEntityInfo entityInfo, string filename);
    }

    public interface IModelInfo : IEntityInfo
    {
        IDataEntrySettingsInfoCollection DataEntrySettings { get; }
        ILanguageInfoCollection Languages { get; }
        ILayoutSetGroupInfoCollection LayoutSetGroups { get; }
        ILayoutSetInfoCollection LayoutSets { get; }
        byte[] LayoutXml { get; }
    }

    public interface IModelInfoManager : IEntityInfoManager
    {
        /// <summary>
        /// Reads return the concrete ModelInfo, while writes accept any IModelInfo implementation.
        /// </summary>
        ModelInfo ReadModelInfo();
        void WriteModelInfo(IModelInfo modelInfo);
    }

    public interface ILibraryInfoManager : IEntityInfoManager
    {
        LibraryInfo ReadInfo();
        void WriteInfo(ILibraryInfo modelInfo);
    }

}
