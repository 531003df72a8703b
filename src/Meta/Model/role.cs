/*
 * Defines a named role with a free-text description, serialized as a Role element whose Name and
 * Description are attributes. Its name validation adds two rules to the base check: the name may
 * not be a standard system role or "Tag", and inside a data model it may not equal a mode name.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// An object representing a role, which is used to determine which user
	/// is allowed to enter the response for a specific question
	/// </summary>
	/// <remarks>
	/// The object consists of a name and a description.
	/// </remarks>
	internal class Role : NamedMetaObject, IRole
	{
		#region IRole Members

		private string _description;

		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}


		#endregion

		internal Role()
			: base()
		{
		}

		#region XmlSerialization

		private const string XmlDescriptionName = "Description";
		#endregion

		#region XmlSerialization

		const string XmlElementName = "Role";

		protected internal override string XmlStartElementName
		{
			get
			{
				return XmlElementName;
			}
		}

		protected internal static bool ReadStartElement(XmlReader reader)
		{
			// This only tests whether the reader is on a Role start element and consumes nothing,
			// so RoleCollection can loop on it.
			return reader.IsStartElement(XmlElementName);
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);

			writer.WriteAttributeString(XmlDescriptionName, Description);
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);

			// Read straight into the field; a missing attribute leaves the description null.
			_description = reader.GetAttribute(XmlDescriptionName);

		}

		#endregion XmlSerialization

		#region Verifying

		protected override void ValidateName()
		{
			base.ValidateName();
			// These checks run only when no error is recorded yet, which includes errors added
			// earlier in the same Validate pass, such as an empty name.
			if (ValidationErrors.Count == 0)
			{
				// "Tag" is rejected in any letter case.
				if (SystemContext.IsStandardRoleName(Name) ||
					StringComparer.OrdinalIgnoreCase.Equals(Name, "Tag"))
				{
					var error = new ValidationError("System role can not be redefined", "msgSystemRole");
					ValidationErrors.Add(error);
				}
				else
				{
					IDataModel datamodel = MainContext as IDataModel;
					// The mode check is skipped when the main context is not an IDataModel.
					if (datamodel != null && datamodel.Modes.IndexOf(Name) >= 0)
					{
						var error = new ValidationError("Identifier already used", "msgDuplicateIdentifier");
						ValidationErrors.Add(error);
					}
				}
			}
		}
		#endregion Verifying
	}
}
