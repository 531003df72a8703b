/*
 * Keyed collection of per-mode special answer settings, one entry for each mode name. Add and
 * Insert verify the mode key first, then create the item and assign its Mode before it is added or
 * inserted. Reading from XML clears the existing items and then consumes consecutive
 * ModeSpecialAnswerSettings elements, each read fully before it is added.
 */
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for ModeSpecialAnswerSettingsCollection.
	/// </summary>
	internal class ModeSpecialAnswerSettingsCollection : IdentifiableMetaObjectCollection<ModeSpecialAnswerSettings, IModeSpecialAnswerSettings>, IModeSpecialAnswerSettingsCollection
	{
		#region Construction

		internal ModeSpecialAnswerSettingsCollection()
			: base(true, false)
		{
		}

		/// <summary>
		/// Supplies the identifiable list the base class keeps its items in, built over a new,
		/// empty List.
		/// </summary>
		protected override IdentifiableCollection<ModeSpecialAnswerSettings> CreateIdentifiableList()
		{
			return new IdentifiableCollection<ModeSpecialAnswerSettings>(new List<ModeSpecialAnswerSettings>(), true);
		}

		#endregion

		#region Operations

		public IModeSpecialAnswerSettings Add(string mode)
		{
			VerifyKey(mode);
			ModeSpecialAnswerSettings result = new ModeSpecialAnswerSettings()
            {
                Mode = mode
            };
			Add(result);
			return result;
		}

		public IModeSpecialAnswerSettings Insert(int index, string mode)
		{
			VerifyKey(mode);
			ModeSpecialAnswerSettings result = new ModeSpecialAnswerSettings()
            {
                Mode = mode
            };
			Insert(index, result);
			return result;
		}

		#endregion

		#region Overrides

		protected internal override string XmlStartElementName
		{
			get { return "ModeSpecialAnswerSettingsCollection"; }
		}

		#endregion

        #region XML Reading

        /// <summary>
        /// The loop stops at the first element that is not ModeSpecialAnswerSettings; the result is
        /// true only when at least one item was read.
        /// </summary>
        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            Clear();

            while (ModeSpecialAnswerSettings.ReadStartElement(reader))
            {
                ModeSpecialAnswerSettings item = new ModeSpecialAnswerSettings();
                item.ReadXmlContent(reader);

                Add(item);
            }

            return Count > 0;
        }


        #endregion
	}
}
