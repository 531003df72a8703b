/*
 * Keeps special answer settings per mode, keyed by each entry's Mode, and reads them from XML
 * element by element through the settings factory. A collection holding one entry with an empty
 * mode is general and answers for every mode; any other non-empty collection is mode-specific, and
 * an empty one is neither.
 */
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Shared.Collections;


namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class ModeSpecialAnswerSettingsCollection : IdentifiableSerializableObjectCollection<ModeSpecialAnswerSettings, IModeSpecialAnswerSettings>, IModeSpecialAnswerSettingsCollection
    {
        internal ModeSpecialAnswerSettingsCollection() : base(new IdentifiableCollection<ModeSpecialAnswerSettings>(new List<ModeSpecialAnswerSettings>(), true, false))
        {
        }
        
        protected override ModeSpecialAnswerSettings GetNextItem(XmlReader reader)
        {
            return ModeSpecialAnswerSettings.ModeSpecialAnswerSettingsAhead(reader);
        }

        protected override string XmlStartElementName
        {
            get { return "ModeSpecialAnswerSettingsCollection"; }
        }

        /// <summary>
        /// Builds one entry per model definition item, in the model's order.
        /// </summary>
        internal void Init(PritaNor.Blaise.Meta.Model.IModeSpecialAnswerSettingsCollection def)
        {
            foreach (PritaNor.Blaise.Meta.Model.IModeSpecialAnswerSettings defOperand in def)
            {
                ModeSpecialAnswerSettings operand = new ModeSpecialAnswerSettings();
                operand.Init(defOperand);
                Add(operand);
            }
        }

        public IModeSpecialAnswerSettings GetSettings(string mode)
        {
            // An unknown mode falls back to the single general entry; e.g. with entries {""},
            // GetSettings("X") returns that entry, while with {"A","B"} it returns null.
            int ix = IndexOf(mode);
            if (ix < 0 && IsGeneral)
            {
                ix = 0;
            }
            return ix >= 0 ? this[ix] : null;
        }

        public bool IsGeneral
        {
            get
            {
                return Count == 1 && string.IsNullOrEmpty(this[0].Mode);
            }
        }

        public bool IsModeSpecific
        {
            get
            {
                return Count > 1 || (Count == 1 && !string.IsNullOrEmpty(this[0].Mode));
            }
        }

        public bool IsEqual(IModeSpecialAnswerSettingsCollection other)
        {
            if (other == null || other.Count != Count)
            {
                return false;
            }
            // Each of other's entries is looked up by mode, so the general fallback applies;
            // together with the equal count this makes the result independent of entry order.
            foreach (IModeSpecialAnswerSettings oSettings in other)
            {
                var oCurrent = GetSettings(oSettings.Mode) as ModeSpecialAnswerSettings;
                if (oCurrent == null || !oCurrent.IsEqual(oSettings))
                {
                    return false;
                }
            }

            return true;
        }

        IModeSpecialAnswerSettings IModeSpecialAnswerSettingsCollection.this[int index]
        {
            get { return this[index]; }
        }

        int IModeSpecialAnswerSettingsCollection.Count
        {
            get { return Count; }
        }
    }
}
