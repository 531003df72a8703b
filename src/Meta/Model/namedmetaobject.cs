/*
 * Gives MetaObject a name that serves as its key, is written and read as the Name XML attribute
 * and is checked during validation. A rename goes through the owner when the owner implements
 * IReplaceKey, so a keyed owning collection can update its lookup; otherwise the name is set
 * directly.
 */
using System.Xml;
using System.Xml.Schema;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for NamedMetaObject.
	/// </summary>
	public abstract class NamedMetaObject : MetaObject, IIdentifiableObject, INamedMetaObject
	{
		private string _name;

		internal NamedMetaObject() : base()
		{
			// A new object starts unnamed, so it fails ValidateName until a name is set.
			_name = string.Empty;
		}

		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// A null value, or one that Equals the current name, is ignored.
				if (value != null && !Equals(value))
				{
					IReplaceKey replace = Owner as IReplaceKey;
					if (replace != null)
					{
						// The owner gets the old key and is left to store the new name.
						replace.ReplaceKey(Key, value);
					}
					else
					{
						SetKey(value);
					}
				}
			}
		}

		internal const string XmlNameName = "Name";

		#region XmlSerialization

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			writer.WriteAttributeString(XmlNameName, Name);
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			// This goes through the Name setter, so an owner keyed by name hears of the change.
			Name = XmlMetaConvert.GetAttribute(reader, XmlNameName);
		}

		#endregion XMLSerialization

		#region Verifying

		public override void Validate()
		{
			base.Validate();
			ValidateName();
		}

		protected virtual void ValidateName()
		{
			if (Name.Length == 0)
			{
				var error = new ValidationError("Empty identifier is not allowed.", "msgEmptyIdentifier");
				ValidationErrors.Add(error);
			}
		}

		#endregion Verifying

		#region IIdentifiableObject Members

		public string Key
		{
			get
			{
				// The upper-invariant form of the name, e.g. "Admin" gives "ADMIN".
				return _name.ToUpperInvariant();
			}
		}

		public bool Equals(string k)
		{
			return IdentifiableCollection<NamedMetaObject>.Equals(_name, k);
		}

		public void SetKey(string value)
		{
			_name = value;
		}

		#endregion
	}
}
