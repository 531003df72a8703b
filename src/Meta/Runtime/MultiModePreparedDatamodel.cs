/*
 * Prepared datamodel that holds several modes and hands out a separate view of itself for each
 * mode. Each mode can carry its own role texts, special answer settings and local route paths.
 * Init fills the modes first, then runs the base initialisation, then computes each mode's
 * checksums against that mode's view, and finally loads route paths when the source model provides
 * them. XML writing and reading handle the parts in the same fixed order (modes, base elements,
 * mode role texts, special answer dictionary, route paths), and the two must stay in step.
 * GetModeDatamodel builds one view per mode on first request and caches it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using Model = PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.RoutePaths;
using PritaNor.Blaise.Meta.Runtime.Types;
using IModeRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.IModeRoleTextsCollection;
using ModeRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.ModeRoleTextsCollection;
using RoleTextsOwner = PritaNor.Blaise.Meta.Runtime.Texts.RoleTextsOwner;

namespace PritaNor.Blaise.Meta.Runtime
{
    internal class MultiModePreparedDatamodel : BasePreparedDatamodel, IMultiModePreparedDatamodel
    {
        /// <summary>
        /// Also used by MultiModePreparedDatamodelAhead to recognise this element in a reader.
        /// </summary>
        private const string xmlElementName = "MultiModePreparedDatamodel";

        #region Private fields

        private ModeSpecialAnswerSettingsCollectionDictionary _specialAnswerDictionary;
        private ModeCollection _modes;
        /// <summary>
        /// Per-mode view cache indexed like _modes; it is null until GetModeDatamodel is first
        /// called.
        /// </summary>
        private List<PreparedDatamodelView> _modeDatamodels;
        private ModeRoleTextsCollection _modeRoleTexts;
        private ModeRoutePathsCollection _modeRoutePaths;

        #endregion

        #region Object lifecycle methods

        internal MultiModePreparedDatamodel()
            : base()
        {
            _modes = new ModeCollection();
            // Both text and route-path collections get this datamodel as their MetaEntity and
            // ObjectScope, so items added to them later point back here.
            _modeRoleTexts = new ModeRoleTextsCollection(RoleTextsOwner.Datamodel) { MetaEntity = this, ObjectScope = this };
            _specialAnswerDictionary = new ModeSpecialAnswerSettingsCollectionDictionary(this);
            _modeRoutePaths = new ModeRoutePathsCollection() { MetaEntity = this, ObjectScope = this };

        }


        #endregion

        #region Public properties

        public IModeCollection Modes
        {
            get { return _modes; }
        }

        public IModeRoleTextsCollection ModeRoleTexts
        {
            get { return _modeRoleTexts; }
        }

        public IModeSpecialAnswerSettingsCollectionDictionary SpecialAnswerDictionary
        {
            get { return _specialAnswerDictionary; }
        }

        #endregion


        internal override void Init(IDataModel datamodel, Instrument.Settings.DataEntrySettingsCollection settings, string instrumentId = null)
        {
            // Modes are filled before anything else, because the checksum loop below looks each
            // mode up by name through GetModeDatamodel.
            _modes.Init(datamodel.Modes);
            base.Init(datamodel, settings, instrumentId);

            foreach (Mode m in _modes)
            {
                // Every name comes from _modes, so the lookup finds it and returns a
                // PreparedDatamodelView for the cast.
                m.ComputeChecksums(GetModeDatamodel(m.Name) as PreparedDatamodelView);
            }

            // Route paths are loaded only when the source model implements
            // IHasGetModeLocalRoutePaths; otherwise the collection stays empty.
            IHasGetModeLocalRoutePaths mdl = datamodel as IHasGetModeLocalRoutePaths;
            if (mdl != null)
            {
                _modeRoutePaths.Init(mdl.GetModeLocalRoutePaths());
            }
        }

        internal override void AddTexts(IMetaEntity oldMetaEntity)
        {
            // Mode-specific texts are used when the old entity has at least one entry in its mode
            // text collection; the old entity's plain role texts are passed along with them.
            // Otherwise, the base class handles the texts.
            if (oldMetaEntity is IHasModeRoleTextsCollection && ((IHasModeRoleTextsCollection)oldMetaEntity).ModeRoleTextsCollection.Count > 0)
            {
                var modeRoleTexts = ((IHasModeRoleTextsCollection)oldMetaEntity).ModeRoleTextsCollection;
                _modeRoleTexts.Init(modeRoleTexts, (oldMetaEntity as IDataModel).RoleTexts);
            }
            else
            {
                base.AddTexts(oldMetaEntity);
            }
        }


        internal override void InitSpecialAnswerSettingsDictionary(ISpecialAnswerSettingCollectionDefinitionCollection old)
        {
            // Special answer settings go into the per-mode dictionary, which also serves as
            // SpecialAnswerSettingProvider.
            _specialAnswerDictionary.Init(old);
        }


        #region Serializable overrides

        #region Write methods

        protected override void WriteXmlElements(XmlWriter writer)
        {
            // Modes are written ahead of the base elements; ReadXmlElements reads in exactly this
            // order, so both methods must change together.
            _modes.WriteXml(writer);
            base.WriteXmlElements(writer);
            _modeRoleTexts.WriteXml(writer);
            _specialAnswerDictionary.WriteXml(writer);
            _modeRoutePaths.WriteXml(writer);
        }

        #endregion

        #region Read methods

        protected override void ReadXmlElements(XmlReader reader)
        {
            // Same order as WriteXmlElements; modes are restored before the base elements and the
            // other parts.
            _modes.ReadXml(reader);
            base.ReadXmlElements(reader);
            _modeRoleTexts.ReadXml(reader);
            _specialAnswerDictionary.ReadXml(reader);
            _modeRoutePaths.ReadXml(reader);
        }

        protected override string XmlStartElementName
        {
            get { return xmlElementName; }
        }

        /// <summary>
        /// Lets a caller check that the reader is on this element's start tag before creating an
        /// instance to read it.
        /// </summary>
        static public bool MultiModePreparedDatamodelAhead(XmlReader reader)
        {
            return reader.IsStartElement(xmlElementName);
        }

        #endregion

        #endregion

        #region override BasePreparedDatamodel

        internal override ISpecialAnswerSettingProvider SpecialAnswerSettingProvider
        {
            get { return _specialAnswerDictionary; }
        }

        #endregion

        #region IMultiModePreparedDatamodel Members

        /// <summary>
        /// Get the mode datamodel with the mode <paramref name="mode"/>
        /// </summary>
        public IPreparedDatamodel2 GetModeDatamodel(string mode)
        {
            // An unknown mode name gives a negative index and throws ArgumentOutOfRangeException
            // with the name included.
            int modeIx = _modes.IndexOf(mode);
            if (modeIx < 0)
            {
                throw new ArgumentOutOfRangeException("mode", mode, string.Format("Invalid mode {0}", mode));
            }
            // The cache list is built once, full of nulls: the loop keeps adding while Count is at
            // most the number of modes, so with 3 modes it adds 4 slots, indexes 0 to 3.
            if (_modeDatamodels == null)
            {
                List<PreparedDatamodelView> list = new List<PreparedDatamodelView>(_modes.Count);
                while (list.Count <= _modes.Count)
                    list.Add(null);
                _modeDatamodels = list;
            }
            // Each view is created on first request and the same instance is returned afterwards.
            if (_modeDatamodels[modeIx] == null)
            {
                _modeDatamodels[modeIx] = new PreparedDatamodelView(this, _modes[modeIx] as Mode);
            }
            return _modeDatamodels[modeIx];
        }

        #endregion
        #region override implementation

        /// <summary>
        /// Always MultiMode for this class.
        /// </summary>
        public override ModeBehaviour ModeBehaviour
        {
            get { return ModeBehaviour.MultiMode; }
        }

        #endregion

        #region IMultiModeRoutePathScope Members

        public IModeRoutePathsCollection ModeRoutePaths
        {
            get { return _modeRoutePaths; }
        }

        #endregion



    }
}
