/*
 * Holds one model's metadata in memory: the entity fields inherited from EntityInfo, the layout
 * XML, and four collections. The constructor creates all four collections, so they are never null
 * and only their contents change. Each collection is also exposed through IModelInfo under its
 * interface type, and that view returns the same instance.
 */
namespace PritaNor.Blaise.Meta.ModelInfo
{
    public class ModelInfo : EntityInfo, IModelInfo
    {
        private DataEntrySettingsInfoCollection _dataEntrySettings;
        private LanguageInfoCollection _languages;
        private LayoutSetGroupInfoCollection _layoutSetGroups;
        private LayoutSetInfoCollection _layoutSets;
        private byte[] _layoutXml;

        public ModelInfo()
        {
            _dataEntrySettings = new DataEntrySettingsInfoCollection();
            _languages = new LanguageInfoCollection();
            _layoutSetGroups = new LayoutSetGroupInfoCollection();
            _layoutSets = new LayoutSetInfoCollection();
        }

        public DataEntrySettingsInfoCollection DataEntrySettings
        {
            get { return _dataEntrySettings; }
        }

        public LanguageInfoCollection Languages
        {
            get { return _languages; }
        }

        public LayoutSetGroupInfoCollection LayoutSetGroups
        {
            get { return _layoutSetGroups; }
        }

        public LayoutSetInfoCollection LayoutSets
        {
            get { return _layoutSets; }
        }

        public byte[] LayoutXml
        {
            get { return _layoutXml; }
            // Stays null until a caller or a copy from the data layer sets it.
            set { _layoutXml = value; }
        }

        IDataEntrySettingsInfoCollection IModelInfo.DataEntrySettings
        {
            get { return this.DataEntrySettings; }
        }

        ILanguageInfoCollection IModelInfo.Languages
        {
            get { return this.Languages; }
        }

        ILayoutSetGroupInfoCollection IModelInfo.LayoutSetGroups
        {
            get { return this.LayoutSetGroups; }
        }

        ILayoutSetInfoCollection IModelInfo.LayoutSets
        {
            get { return this.LayoutSets; }
        }

    }

}
