/*
 * A set of special answer settings tied to one mode, with the mode name serving as its key so that
 * it can live in a keyed collection. The mode travels as a Mode attribute, written and read after
 * whatever attributes the base settings collection handles. Renaming goes through the owning
 * collection when that owner supports key replacement, so the owner's lookup stays in step with
 * the new key.
 */
using System.Xml;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for ModeSpecialAnswerSettings.
	/// </summary>
	internal class ModeSpecialAnswerSettings : BaseSpecialAnswerSettingCollection, IIdentifiableObject, IModeSpecialAnswerSettings
	{

		#region Fields XMl

		private const string XmlElementName = "ModeSpecialAnswerSettings";
		private string XmlModeName = "Mode";

		#endregion

		#region Fields

		private string _mode;

		#endregion

		#region Construction

		internal ModeSpecialAnswerSettings()
			: base()
		{
			_mode = string.Empty;
		}

		#endregion

		#region IIdentifiableObject Members

		public string Key
		{
			get { return Mode; }
		}

		public void SetKey(string value)
		{
			_mode = value;
		}

		public virtual string Mode
		{
			get { return _mode; }
			// A null value is ignored; otherwise an owner implementing IReplaceKey is asked to
			// swap the old key for the new one, and without such an owner the field is set
			// directly.
			set
			{
				// If not used and not equal
				if ((value != null) && !Equals(value))
				{
					// Verify owner implements IReplaceKey interface
					IReplaceKey owner = this.Owner as IReplaceKey;

					if (owner != null)
					{
						owner.ReplaceKey(Key, value);
					}
					else
					{
						// Change key no verification required
						SetKey(value);
					}
				}
			}
		}

		#endregion

		#region Overrides

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);

			writer.WriteAttributeString(XmlModeName, Mode);
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);

			// XmlReader.GetAttribute returns null when the attribute is absent, so this assignment
			// can leave the mode null, unlike the setter, which ignores null.
			_mode = reader.GetAttribute(XmlModeName);
		}

		protected internal override string XmlStartElementName
		{
			get { return XmlElementName; }
		}


		#endregion

        #region XML Reading

        /// <summary>
        /// Lets collection readers test whether the next element is one of these; IsStartElement
        /// first moves past whitespace and other non-content nodes.
        /// </summary>
        protected internal static bool ReadStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlElementName);
		}

		#endregion

	}
}
