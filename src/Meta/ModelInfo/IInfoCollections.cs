using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo
{
    /// <summary>
    /// The model information's lists as IModelInfo gives them; each is the List of its items.
    /// </summary>
    public interface IDataEntrySettingsInfoCollection : IList<DataEntrySettingsInfo>
    {
    }

    public interface ILanguageInfoCollection : IList<LanguageInfo>
    {
    }

    public interface ILayoutSetGroupInfoCollection : IList<LayoutSetGroupInfo>
    {
    }

    public interface ILayoutSetInfoCollection : IList<LayoutSetInfo>
    {
    }

    /// <summary>
    /// The information of a library: its entity information alone.
    /// </summary>
    public interface ILibraryInfo : IEntityInfo
    {
    }
}
