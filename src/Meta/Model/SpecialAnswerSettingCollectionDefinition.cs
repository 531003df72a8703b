/*
 * A named group of per-mode special answer settings: it is a ModeSpecialAnswerSettingsCollection
 * that also carries a Name, which serves as its key in an owning keyed collection. The name is
 * written and read as a Name attribute after the base attributes. Renaming goes through the
 * owner's key replacement when the owner supports it. Its own element name lets collection readers
 * pick it out from other elements.
 */
using System.Xml;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for SpecialAnswerSettingCollectionDefinition.
	/// </summary>
	internal class SpecialAnswerSettingCollectionDefinition : ModeSpecialAnswerSettingsCollection, IIdentifiableObject, ISpecialAnswerSettingCollectionDefinition
    {

        #region Fields XML

        private const string XmlElementName = "SpecialAnswerSettingCollectionDefinition";
        private string XmlNameName = "Name";

        #endregion

        #region Fields

        private string _name;


        #endregion

        #region Construction

        internal SpecialAnswerSettingCollectionDefinition()
            : base()
        {
			_name = string.Empty;
		}

		#endregion

		#region IIdentifiableObject Members

		public string Key
		{
			get { return Name; }
		}

		public void SetKey(string value)
		{
			_name = value;
		}

		public virtual string Name
		{
			get { return _name; }
			// A null value is ignored; an owner implementing IReplaceKey swaps the old key for the
			// new one, otherwise the field is set directly.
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

		protected internal override void ReadXmlAttributes(System.Xml.XmlReader reader)
		{
			base.ReadXmlAttributes(reader);

			// GetAttribute returns null when Name is absent, so the name can become null here even
			// though the setter never allows it.
			_name = reader.GetAttribute(XmlNameName);
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			writer.WriteAttributeString(XmlNameName, Name);
		}

		#endregion

		protected internal override string XmlStartElementName
		{
			get
			{
				return XmlElementName;
			}
		}

        #region XML Reading

        protected internal static bool ReadStartElement(XmlReader reader)
        {
            return reader.IsStartElement(XmlElementName);
        }


        #endregion
	}
}
