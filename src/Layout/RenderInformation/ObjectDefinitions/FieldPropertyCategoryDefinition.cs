/*
 * Places a base field property category in the object definition model of one field property.
 * Code, Name and every role text member read from the wrapped category, so the role texts are
 * shared with it rather than copied, and a change made through either object shows in both. The
 * category name serves as the key, and GetParent returns the owning field property.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public class FieldPropertyCategoryDefinition : ObjectDefinition, ICategoryDefinition, IIdentifiableObject, IBaseCategoryDefinition, IHasRoleTextDefinitions
	{
		#region Private fields
		private FieldPropertyDefinition _fieldProperty;
		private BaseFieldPropertyCategoryDefinition _category;
		#endregion

		#region Constructors

		/// <summary>
		/// Both arguments are required; a null throws ArgumentNullException before any field is
		/// set.
		/// </summary>
		public FieldPropertyCategoryDefinition(BaseFieldPropertyCategoryDefinition category, FieldPropertyDefinition fieldProperty)
		{
			if (category == null)
			{
				throw new ArgumentNullException("category");
			}
			if (fieldProperty == null)
			{
				throw new ArgumentNullException("fieldProperty");
			}

			this._category = category;
			this._fieldProperty = fieldProperty;
		}
		#endregion

		#region ICategoryDefinition properties

		public FieldPropertyDefinition FieldProperty
		{
			get { return this._fieldProperty; }
		}
		public override ObjectDefinitionKind Kind
		{
			get
			{
				return ObjectDefinitionKind.FieldPropertyCategory;
			}
		}
		public int Code
		{
			get { return this._category.Code; }
		}

		public string Name
		{
			get { return this._category.Name; }
		}

		public string FieldName
		{
			// Returns an empty string instead of null when the field property or its field is not
			// set.
			get { return this.FieldProperty != null && this.FieldProperty.Parent != null ? this.FieldProperty.Parent.Name : string.Empty; }
		}

		#endregion

		#region IIdentifiableObject
		public string Key { get { return this.Name; } }
		public void SetKey(string value)
		{
			throw new NotImplementedException();
		}
		#endregion

		#region IHasRoleTextDefinitions

		/// <summary>
		/// This is the wrapped category's own collection, so an addition here is visible through
		/// every object that wraps that category.
		/// </summary>
		public RoleTextDefinitionCollection RoleTexts
		{
			get { return this._category.RoleTexts; }
		}
		[AllowInExpression()]
		public bool HasRoleText(string role)
		{
			return this._category.HasRoleText(role);
		}

		[AllowInExpression()]
		public BaseTextDefinition GetRoleText(string role)
		{
			return this._category.GetRoleText(role);
		}
		#endregion

		#region IHashName
		public IHasValueType GetParent()
		{
			return this.FieldProperty;
		}
		#endregion
	}
}
