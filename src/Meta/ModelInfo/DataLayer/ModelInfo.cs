using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'Datamodel' table that resides in a CaMI model or a non-CAMI instrument.
    /// </summary>
    public class ModelInfo : EntityInfo
    {
        private DataEntrySettingsInfoCollection _dataEntrySettings;
        private LanguageInfoCollection _languages;
        private LayoutSetGroupInfoCollection _layoutSetGroups;
        private LayoutSetInfoCollection _layoutSets;
        private byte[] _layoutXml;

        /// <summary>
        /// Every collection is created here and is never replaced, because the properties have no
        /// setters. Callers can therefore hold on to the lists and rely on them staying current.
        /// </summary>
        public ModelInfo()
            : base ()
        {
            _dataEntrySettings = new DataEntrySettingsInfoCollection();
            _languages = new LanguageInfoCollection();
            _layoutSetGroups = new LayoutSetGroupInfoCollection();
            _layoutSets = new LayoutSetInfoCollection();
        }

        #region Properties

        /// <summary> Gets the DataEntrySettings list.
        /// </summary>
        /// <value>The DataEntrySettings list.</value>
        public IList<DataEntrySettingsInfo> DataEntrySettings
        {
            // Exposes the internal collection itself, not a copy. Changes made through IList are
            // visible to the data access code.
            get { return _dataEntrySettings; }
        }

        /// <summary> Gets the Language list.
        /// </summary>
        /// <value>The Language list.</value>
        public IList<LanguageInfo> Languages
        {
            get { return _languages; }
        }

        /// <summary> Gets the LayoutSetGroup list.
        /// </summary>
        /// <value>The LayoutSetGroup list.</value>
        public IList<LayoutSetGroupInfo> LayoutSetGroups
        {
            get { return _layoutSetGroups; }
        }

        /// <summary> Gets the LayoutSet list.
        /// </summary>
        /// <value>The LayoutSet list.</value>
        public IList<LayoutSetInfo> LayoutSets
        {
            get { return _layoutSets; }
        }
        /// <summary> Gets or sets the IDE layout xml.
        /// </summary>
        /// <value>The layout xml as used by the IDE.</value>
        public virtual byte[] LayoutXml
        {
            get { return _layoutXml; }
            set { _layoutXml = value; }
        }

        #endregion

        #region Internal methods
        // Methods (returning internal collections for DataAccess internal use):

        internal DataEntrySettingsInfoCollection GetDataEntrySettings()
        {
            return _dataEntrySettings;
        }

        // Methods (returning internal collections for internal use):

        internal LanguageInfoCollection GetLanguages()
        {
            return _languages;
        }
        internal LayoutSetGroupInfoCollection GetLayoutSetGroups()
        {
            return _layoutSetGroups;
        }

        internal LayoutSetInfoCollection GetLayoutSets()
        {
            return _layoutSets;
        }

        #endregion
    }
}
