/*
 * Concrete prepared datamodel that keeps a special-answer settings dictionary. That dictionary
 * fills the base Init hook, serves as the SpecialAnswerSettingProvider, and is written to XML
 * after all base elements. Once base initialisation finishes, it computes both checksums using
 * itself as the special-answer source, and it reports no modes.
 */
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Alien.Shared;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Runtime;

namespace PritaNor.Blaise.Meta.Runtime
{
    internal class PreparedDatamodel : BasePreparedDatamodel, IPreparedDatamodel2
    {
        SpecialAnswerSettingCollectionDictionary _specialAnswerDictionary;
        
        public ISpecialAnswerSettingCollectionDictionary SpecialAnswerDictionary
        {
            get { return _specialAnswerDictionary; }
        }

        internal PreparedDatamodel()
        {
            _specialAnswerDictionary = new SpecialAnswerSettingCollectionDictionary();
        }
        internal override void InitSpecialAnswerSettingsDictionary(ISpecialAnswerSettingCollectionDefinitionCollection old)
        {
            _specialAnswerDictionary.Init(old);
        }
        /// <summary>
        /// Both checksums are computed only after base.Init has filled every collection, so they
        /// cover the complete content.
        /// </summary>
        internal override void Init(IDataModel datamodel, Instrument.Settings.DataEntrySettingsCollection settings, string instrumentId = null)
        {
            base.Init(datamodel, settings, instrumentId);
            DataChecksum = ComputeChecksum(ChecksumKind.Data, this);
            RulesChecksum = ComputeChecksum(ChecksumKind.Rules, this);
        }

        /// <summary>
        /// The dictionary is read after all base elements, matching the order used in
        /// WriteXmlElements.
        /// </summary>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            _specialAnswerDictionary.ReadXml(reader);
        }
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            _specialAnswerDictionary.WriteXml(writer);
        }
        internal override PritaNor.Blaise.Meta.Runtime.Types.ISpecialAnswerSettingProvider SpecialAnswerSettingProvider
        {
            get { return _specialAnswerDictionary; }
        }
        public override ModeBehaviour ModeBehaviour
        {
            get { return ModeBehaviour.NoModes; }
        }
    }
}
