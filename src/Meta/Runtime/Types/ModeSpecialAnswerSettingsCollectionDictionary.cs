/*
 * Stores combinations of special answer settings under short string keys, so that equal
 * combinations share one key. Keys come either from model definition names or from a
 * ShortIdEnumerator, and the dictionary grows as callers ask for keys of new combinations.
 * Combining settings builds a new per-mode collection, fills modes that the datamodel defines but
 * the combination lacks, and then reuses or registers it through the private GetKey. Per-mode read
 * views are built on demand and cached by mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.InstrumentGeneration;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class ModeSpecialAnswerSettingsCollectionDictionary : Dictionary<string, ModeSpecialAnswerSettingsCollection>, IXmlSerializable, ISpecialAnswerSettingProvider, IModeSpecialAnswerSettingsCollectionDictionary
    {
        private const string xmlStartElementName = "ModeSpecialAnswerSettingsCollectionDictionary";
        private const string xmlItemElementName = "Item";
        private const string xmlKey = "Key";

        /// <summary>
        /// Produces candidate keys for new combinations; candidates already in use are skipped.
        /// </summary>
        private ShortIdEnumerator _idEnumerator;
        private MultiModePreparedDatamodel _multimodeDatamodel;
        /// <summary>
        /// Cache of per-mode views, created on first use and keyed without regard to case.
        /// </summary>
        private Dictionary<string, ISpecialAnswerSettingCollectionDictionary> _modeViews;

        internal ModeSpecialAnswerSettingsCollectionDictionary(MultiModePreparedDatamodel multimodeDatamodel) : base(StringComparer.OrdinalIgnoreCase)
        {
            _idEnumerator = new ShortIdEnumerator();
            _multimodeDatamodel = multimodeDatamodel;
        }

        internal void Init(PritaNor.Blaise.Meta.Model.ISpecialAnswerSettingCollectionDefinitionCollection definitions)
        {
            foreach (PritaNor.Blaise.Meta.Model.ISpecialAnswerSettingCollectionDefinition definition in definitions)
            {
                ModeSpecialAnswerSettingsCollection newSettings = new ModeSpecialAnswerSettingsCollection();
                newSettings.Init(definition);
                // Definition names become keys, so a repeated name makes Add throw.
                Add(definition.Name, newSettings);
            }
        }

        /// <summary>
        /// A null, empty or unknown key yields the shared empty collection rather than null, so
        /// callers can enumerate the result and test IsGeneral or IsModeSpecific without a null
        /// check.
        /// </summary>
        internal IModeSpecialAnswerSettingsCollection GetSettings(string key)
        {
            if (!string.IsNullOrEmpty(key) && ContainsKey(key))
            {
                return this[key];
            }
            else
            {
                return noSettings;
            }
        }

        /// <summary>
        /// One static instance is shared by every dictionary and returned for every miss in
        /// GetSettings.
        /// </summary>
        private static ModeSpecialAnswerSettingsCollection noSettings = new ModeSpecialAnswerSettingsCollection();

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            if (reader.IsStartElement(xmlStartElementName))
            {
                reader.ReadStartElement();
                while (reader.IsStartElement(xmlItemElementName))
                {
                    string key = reader.GetAttribute(xmlKey);
                    reader.ReadStartElement();
                    ModeSpecialAnswerSettingsCollection settings = new ModeSpecialAnswerSettingsCollection();
                    settings.ReadXml(reader, false);
                    Add(key, settings);
                    reader.ReadEndElement();
                }
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            if (Count > 0)
            {
                writer.WriteStartElement(xmlStartElementName);
                foreach (KeyValuePair<string, ModeSpecialAnswerSettingsCollection> kvp in this)
                {
                    writer.WriteStartElement(xmlItemElementName);
                    writer.WriteAttributeString(xmlKey, kvp.Key);
                    kvp.Value.WriteXml(writer);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Returns "" for null or empty settings. Otherwise an existing general entry with the same
        /// settings supplies its key; failing that, the settings are wrapped as a single general
        /// entry and registered, so asking twice for equal settings gives the same key.
        /// </summary>
        string ISpecialAnswerSettingProvider.GetKey(ISpecialAnswerSettingCollection settings)
        {
            if (settings == null || settings.IsEmpty)
            {
                return string.Empty;
            }
            foreach (KeyValuePair<string, ModeSpecialAnswerSettingsCollection> kvp in this)
            {
                ModeSpecialAnswerSettingsCollection unmodedSettings = kvp.Value;
                if (unmodedSettings.IsGeneral && ((SpecialAnswerSettingCollection)unmodedSettings[0]).IsEqual(settings))
                {
                    return kvp.Key;
                }
            }
            ModeSpecialAnswerSettings newSettings = new ModeSpecialAnswerSettings();
            newSettings.Init(settings);
            ModeSpecialAnswerSettingsCollection newDictionary = new ModeSpecialAnswerSettingsCollection();
            newDictionary.Add(newSettings);
            return GetKey(newDictionary);
        }

        /// <summary>
        /// Compares the whole per-mode collection against every entry and returns the first equal
        /// one's key; only when none matches does it draw enumerator ids until one is free and
        /// store settings under it. An empty collection gets "" and is never stored.
        /// </summary>
        private string GetKey(ModeSpecialAnswerSettingsCollection settings)
        {
            if (settings == null || settings.Count == 0)
            {
                return string.Empty;
            }
            foreach (KeyValuePair<string, ModeSpecialAnswerSettingsCollection> kvp in this)
            {
                if (kvp.Value.IsEqual(settings))
                {
                    return kvp.Key;
                }
            }
            string newKey;
            do
            {
                _idEnumerator.MoveNext();
                newKey = _idEnumerator.Current;
            }
            while (ContainsKey(newKey));
            Add(newKey, settings);
            return newKey;
        }

        /// <summary>
        /// A parent key is kept as is when there is nothing to add, and with no parent the settings
        /// get a plain key. Otherwise each of the parent's per-mode entries is combined with
        /// settings, keeping the parent's mode, and modes the parent lacks are filled from settings
        /// alone. If parentKey is unknown, the parent collection is empty, nothing is built and the
        /// result is "".
        /// </summary>
        string ISpecialAnswerSettingProvider.GetCombinedKey(ISpecialAnswerSettingCollection settings, string parentKey)
        {
            if (settings == null || settings.IsEmpty)
            {
                return parentKey;
            }
            if (string.IsNullOrEmpty(parentKey))
            {
                return ((ISpecialAnswerSettingProvider)this).GetKey(settings);
            }

            IModeSpecialAnswerSettingsCollection parentModeSettings = GetSettings(parentKey);
            ModeSpecialAnswerSettingsCollection newModeSettings = new ModeSpecialAnswerSettingsCollection();
            foreach (var parentSettings in parentModeSettings)
            {
                ModeSpecialAnswerSettings perModeSettings = new ModeSpecialAnswerSettings();
                perModeSettings.Init(settings, parentSettings);
                newModeSettings.Add(perModeSettings);
            }
            AddMissingModes(newModeSettings, settings);
            
            return GetKey(newModeSettings);
        }

        private void AddMissingModes(ModeSpecialAnswerSettingsCollection combinedModeSettings, ISpecialAnswerSettingCollection settings)
        {
            // Fills only mode-specific collections with fewer entries than the datamodel has
            // modes, since a general collection already answers for every mode. With modes X, Y, Z
            // and only Y present, X and Z are added using settings alone.
            if (combinedModeSettings.IsModeSpecific && combinedModeSettings.Count < _multimodeDatamodel.Modes.Count)
            {
                foreach (var mode in _multimodeDatamodel.Modes)
                {
                    if (combinedModeSettings.IndexOf(mode.Name) < 0)
                    {
                        ModeSpecialAnswerSettings newModeSettings = new ModeSpecialAnswerSettings() { Mode = mode.Name };
                        newModeSettings.Init(settings);
                        combinedModeSettings.Add(newModeSettings);
                    }
                }
            }
        }

        private void AddMissingModes(ModeSpecialAnswerSettingsCollection combinedModeSettings, IModeSpecialAnswerSettingsCollection generalModeSettings)
        {
            // Only a general collection can supply settings for modes it does not name, so a
            // mode-specific one adds nothing here.
            if (generalModeSettings.Count == 1 && !generalModeSettings.IsModeSpecific)
            {
                AddMissingModes(combinedModeSettings, generalModeSettings[0]);
            }
        }

        /// <summary>
        /// An empty key on either side yields the other key unchanged.
        /// </summary>
        string ISpecialAnswerSettingProvider.GetCombinedKey(string firstKey, string secondKey)
        {
            if (string.IsNullOrEmpty(firstKey))
            {
                return secondKey;
            }
            else if (string.IsNullOrEmpty(secondKey))
            {
                return firstKey;
            }
            IModeSpecialAnswerSettingsCollection parentModeSettings = GetSettings(firstKey);
            IModeSpecialAnswerSettingsCollection newModeSettings = GetSettings(secondKey);
            ModeSpecialAnswerSettingsCollection combinedModeSettings = new ModeSpecialAnswerSettingsCollection();
            // With a mode-specific parent, each parent mode is combined with the second key's
            // settings for that mode, which may come from its general entry or be null.
            if (parentModeSettings.IsModeSpecific)
            {
                foreach (var parentSettings in parentModeSettings)
                {
                    ModeSpecialAnswerSettings perModeSettings = new ModeSpecialAnswerSettings();
                    ISpecialAnswerSettingCollection cset = newModeSettings.GetSettings(parentSettings.Mode);
                    perModeSettings.Init(parentSettings, cset);
                    combinedModeSettings.Add(perModeSettings);
                }
                // add mode settings from new key that do not exist in the combined settings
                if (newModeSettings.IsModeSpecific)
                {
                    foreach (var newSettings in newModeSettings)
                    {
                        if (combinedModeSettings.IndexOf(newSettings.Mode) < 0)
                        {
                            //Add new settings that are not parent settings.
                            ModeSpecialAnswerSettings perModeSettings = new ModeSpecialAnswerSettings() { Mode = newSettings.Mode};
                            // Mode is set in the initializer before Init, so the copied entry
                            // keeps the second key's mode.
                            perModeSettings.Init(newSettings);
                            combinedModeSettings.Add(perModeSettings);
                        }
                    }
                }
                else
                {
                    // A general second key fills the remaining datamodel modes from its single
                    // entry.
                    AddMissingModes(combinedModeSettings, newModeSettings);
                }
            }
            else
            {
                // With a general or empty parent, the child's entries drive the result: each keeps
                // its own mode and is combined with the parent's settings for it, which the
                // general fallback supplies.
                foreach (var childSettings in newModeSettings)
                {
                    ModeSpecialAnswerSettings childModeSettings = new ModeSpecialAnswerSettings();
                    ISpecialAnswerSettingCollection parent = parentModeSettings.GetSettings(childSettings.Mode);
                    childModeSettings.Init(parent, childSettings);
                    combinedModeSettings.Add(childModeSettings);
                }
                // Datamodel modes the child does not name are filled from a general parent.
                AddMissingModes(combinedModeSettings, parentModeSettings);
            }
            // The combination is matched against existing entries before any new key is issued.
            return GetKey(combinedModeSettings);
        }

        IEnumerable<IModeSpecialAnswerSettingsCollection> IModeSpecialAnswerSettingsCollectionDictionary.Values
        {
            get { return base.Values; }
        }

        IModeSpecialAnswerSettingsCollection IModeSpecialAnswerSettingsCollectionDictionary.this[string key]
        {
            get { return this[key]; }
        }

        IEnumerable<string> IDictionaryBase.Keys
        {
            get { return base.Keys; }
        }

        /// <summary>
        /// Returns the cached view for the mode when one exists; this first check runs without the
        /// lock.
        /// </summary>
        public ISpecialAnswerSettingCollectionDictionary GetModeSettingsDictionary(string mode)
        {
            if (_modeViews != null && mode != null && _modeViews.ContainsKey(mode))
            {
                return _modeViews[mode];
            }
            
            // Modes unknown to the datamodel are rejected with ArgumentException before any view
            // is built.
            if (_multimodeDatamodel.Modes.IndexOf(mode) < 0)
            {
                throw new ArgumentException(string.Format("Invalid mode {0}", mode));
            }
            
            // The view is built over the datamodel's SpecialAnswerDictionary, cast to this type,
            // together with the mode.
            var result = new SpecialAnswerSettingsCollectionDictionaryView(_multimodeDatamodel.SpecialAnswerDictionary as ModeSpecialAnswerSettingsCollectionDictionary, mode) as ISpecialAnswerSettingCollectionDictionary;
            // The lock guards creating the cache and storing the view; an entry already stored for
            // the mode is not replaced, and the view built here is returned either way.
            lock (this)
            {
                if (_modeViews == null)
                {
                    _modeViews = new Dictionary<string, ISpecialAnswerSettingCollectionDictionary>(StringComparer.OrdinalIgnoreCase);
                }
                if (!_modeViews.ContainsKey(mode))
                {

                    _modeViews[mode] = result;
                }
            }
            return result;
        }
    }
}
