/*
 * Defines a named type: the base class supplies the Blaise type and this class adds a collection
 * of special answer settings. The settings are written only when they hold items or a set name,
 * and are cleared on read when their element is absent. Validation adds the EditType rules and
 * forbids special answer settings on types containing block types.
 */
using System;
using System.Xml;

using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Identification;


namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Stores a TypeDefinition.
	/// </summary>
	public class TypeDefinition : TypedMetaDefinition, ITypeDefinition
	{
		/// <summary>
		/// Kept in child slot 1; the base class's BlaiseType occupies slot 0.
		/// </summary>
		private SpecialAnswerSettingCollection specialAnswerSettings
		{	
			get { return _children.GetItem(1) as SpecialAnswerSettingCollection; }
			set { _children.SetItem(1, value); }
		}

		public TypeDefinition()
		{
			specialAnswerSettings = new SpecialAnswerSettingCollection();
		}

		#region IDefinition Members

		public override DefinitionStructure DefinitionStructure
		{
			get { return DefinitionStructure.Type; }
		}
		#endregion


		#region ITypeDefinition Members

		public IMultiModeSpecialAnswerSettingCollection SpecialAnswerSettings
		{
			get	{ return specialAnswerSettings; }
		}

		#endregion

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements (writer, settings);
			// Empty settings are not written, so a type without special answer settings and without
			// a special answer set name produces no settings element.
			if ((specialAnswerSettings.Count > 0) || !String.IsNullOrEmpty(specialAnswerSettings.SpecialAnswerSetName))
			{
				specialAnswerSettings.WriteXml(writer, settings);
            }
		}

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			bool result = base.ReadXmlElements(reader);
			// When the settings element is absent the settings are cleared, so values from an
			// earlier read do not survive.
			if (specialAnswerSettings.IsStartElement(reader))
			{
				specialAnswerSettings.ReadXmlContent(reader);
				result = true;
			}
			else
				specialAnswerSettings.Clear();
			return result;
		}

		public override void Validate()
		{
			base.Validate ();
			// A type named EditType, in any case, must unfold to an enumeration with at least four
			// categories; the rule runs only when base validation left no errors.
			if ((ValidationErrors.Count == 0) && StringComparer.OrdinalIgnoreCase.Equals(Name, "EditType") )
			{
				IEnumerationType enumtype = TypeUtils.Unfold(this.BlaiseType) as IEnumerationType;
				if (enumtype == null)
				{
					ValidationError error = new ValidationError("Only enumeration types are allowed as EditType.", "msgInvalidEditType");
					this.ValidationErrors.Add(error);
				}
				else if (enumtype.Categories.Count < 4)
				{
					ValidationError error = new ValidationError("An EditType should contain at least four categories.", "msgEditTypeIncomplete");
					this.ValidationErrors.Add(error);
				}
			}
			if (_validationErrors.Count == 0)
			{
				if (TypeUtils.ContainsBlockType(BlaiseType))
				{
					// If the type contains block types (or field sets), it may not allow SpecialAnswers 
					// (which would include the SpecialAnswerSetName attribute).
					if( (specialAnswerSettings.Count > 0) || !String.IsNullOrEmpty(specialAnswerSettings.SpecialAnswerSetName) )
					{
						// The error is placed on the settings collection and slot 1 is marked
						// invalid, instead of validating the settings as a child.
						ValidationError error = new ValidationError("Attributes not allowed on block types.", "msgBlockTypeAttributesNotAllowed");
						specialAnswerSettings.ValidationErrors.Add(error);
						AddChildNotValidError(1, "SpecialAnswerSettings");
					}
				}
				else 
					ValidateChild(SpecialAnswerSettings, "SpecialAnswerSettings", 1);
			}
		}
	}
}
