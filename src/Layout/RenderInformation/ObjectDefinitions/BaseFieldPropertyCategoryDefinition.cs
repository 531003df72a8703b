/*
 * Holds one category of a field property's enumeration: the name and code copied from a meta
 * category, a link back to the owning field property definition, and its own role texts. Role
 * lookups go through the role text collection's IndexOf, so a missing role gives null instead of
 * an exception. The category name serves as the key, and SetKey cannot change it.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public class BaseFieldPropertyCategoryDefinition: IBaseCategoryDefinition, IHasRoleTextDefinitions, IIdentifiableObject
	{
		#region Private fields
		private BaseFieldPropertyDefinition _fieldProperty;
		private RoleTextDefinitionCollection _roleTexts;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates only the role text collection, so role lookups work even while Name, Code and
		/// FieldProperty are still unset.
		/// </summary>
		public BaseFieldPropertyCategoryDefinition()
		{
			this._roleTexts = new RoleTextDefinitionCollection();
		}
		public BaseFieldPropertyCategoryDefinition(Meta.ValueTypes.Category category, BaseFieldPropertyDefinition fieldProperty)
		{
			if (category == null)
			{
				throw new ArgumentNullException("category");
			}
			if (fieldProperty == null)
			{
				throw new ArgumentNullException("fieldProperty");
			}

			// Name and Code are copied values, so later changes to the meta category's name or
			// code do not show up here.
			this.Name = category.Name;
			this.Code = category.Code;
			this._fieldProperty = fieldProperty;
			this._roleTexts = new RoleTextDefinitionCollection();
		}
		#endregion

		#region Public Properties

		public BaseFieldPropertyDefinition FieldProperty
		{
			get { return this._fieldProperty; }
		}

		#region IBaseCategoryDefinition
		[XmlAttribute()]
		public int Code { get; set; }

		[XmlAttribute()]
		public string Name { get; set; }
		#endregion

		#region IIdentifiableObject
		public string Key { get { return this.Name; } }
		public void SetKey(string value)
		{
			throw new NotImplementedException();
		}
		#endregion

		#region IHasRoleTextDefinitions
		public RoleTextDefinitionCollection RoleTexts
		{
			get { return this._roleTexts; }
		}

		[AllowInExpression()]
		public bool HasRoleText(string role)
		{
			// A null or empty role returns false before the collection is searched.
			return !string.IsNullOrEmpty(role) && this.RoleTexts.IndexOf(role) >= 0;
		}

		[AllowInExpression()]
		public BaseTextDefinition GetRoleText(string role)
		{
			// Unlike HasRoleText, a null or empty role goes straight to IndexOf.
			int index = this.RoleTexts.IndexOf(role);
			if (index >= 0)
			{
				return this.RoleTexts[index];
			}
			return null;
		}
		#endregion

		#endregion
	}
}
