/*
 * Represents a data model language with an active flag and an optional description, both read and
 * written as XML attributes. AddCategory turns the language into one category of an enumeration,
 * named after the language and, when a description exists, given a constant text in the Category
 * role built with CreateExpression and CreateConstantText. Name validation also rejects a name
 * already used by a mode or by a role of the data model.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	internal class Language: NamedMetaObject, ILanguage
	{
		private const string XmlIsActiveName = "IsActive";
		private const string XmlDescriptionName = "Description";

		private const string XmlElementName = "Language";

		private bool _isActive;
		private string _desription;

		#region Xml Implementation

		protected internal override string XmlStartElementName
		{
			get { return XmlElementName; }
		}		
		
		protected internal static bool ReadStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlElementName);		
		}	
		#endregion

		/// <summary>
		/// Languages start active; ReadXmlAttributes overwrites this from the IsActive attribute.
		/// </summary>
		internal Language()
		{
			_isActive = true;
		}

		/// <summary>
		/// New expressions are bound to this language's data model, with the definitions context
		/// set to null.
		/// </summary>
		private IExpression CreateExpression(ExpressionStructure structure)
		{
			Expression exp = ExpressionUtil.CreateExpression(structure) as Expression;
			if (exp != null)
			{
				exp.SetDataModelContext(this.MainContext);
				exp.SetDefinitionsContext(null);
			}
			return exp;
		}

		private IConstantExpression CreateConstantText(string text)
		{
			IConstantExpression exp = CreateExpression(ExpressionStructure.Constant) as IConstantExpression;
			exp.TypeStructure = ConstantTypeStructure.String;
			exp.Text = text;
			return exp;
		}

		internal void AddCategory(ICategoryCollection<IBaseCategory> categories)
		{
			// Adds a category named after the language; the role text is attached only when
			// Description is non-null and the added category is an enumeration category.
			IEnumCategory cat = categories.Add(this.Name) as IEnumCategory;
			if (this.Description != null && cat != null)
			{
				IRoleTexts roleTexts = cat.RoleTexts.Add("Category");
				IText roleText = new Text();
				roleText.Expression = CreateConstantText(Description);
				roleTexts.Add(roleText);
			}
		}

		#region ILanguage Members

		public bool IsActive
		{
			get{ return _isActive;}
			set{ _isActive = value;}
		}

		public string Description
		{
			get{ return _desription;}
			set{ _desription = value;}
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes (writer, settings);
			writer.WriteAttributeString(XmlDescriptionName, this.Description);
			writer.WriteAttributeString(XmlIsActiveName, XmlConvert.ToString(this.IsActive));
		}
		
		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes (reader);
			XmlMetaConvert.GetAttributeEx(reader, XmlDescriptionName, out _desription);
			// XmlConvert.ToBoolean accepts true, false, 1 and 0 and throws on any other value.
			this._isActive = XmlConvert.ToBoolean(XmlMetaConvert.GetAttribute(reader, XmlIsActiveName));
		}

		/// <summary>
		/// The duplicate check runs only when the base name checks found no error and the context
		/// is a data model.
		/// </summary>
		protected override void ValidateName()
		{
			base.ValidateName();
			if (ValidationErrors.Count == 0 && this.MainContext is IDataModel)
			{
				IDataModel dataModel = this.MainContext as IDataModel;
				if (dataModel.Modes.IndexOf(this.Name)>=0 || dataModel.Roles.IsValidRole(this.Name))
				{
					IValidationError ve = new ValidationError("Identifier already used", "msgDuplicateIdentifier");
					ValidationErrors.Add(ve);
				}
			}
		}

		#endregion
	}
}
