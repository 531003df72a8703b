/*
 * Places a base field property definition in a field's object model: the name and value type are
 * read from the wrapped definition, and Parent records the owning field. The typed accessors cast
 * ValueType and return null when it is of a different type. Categories is built on first read and
 * fills itself from the base definition's categories, each wrapped to point back to this object.
 * It is serialized only when it holds items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public class FieldPropertyDefinition : ObjectDefinition, IName, IIdentifiableObject, IHasValueType
	{
		#region Private fields
		private BaseFieldPropertyDefinition _definition;
		private FieldPropertyCategoryDefinitionCollection _categories;
		#endregion

		#region Constructor
		/// <summary>
		/// Name, ValueType and the category collection all read this definition without a null
		/// check.
		/// </summary>
		internal FieldPropertyDefinition(BaseFieldPropertyDefinition def)
		{
			this._definition = def;
		}
		#endregion

		#region Public properties
		[DisallowInExpression()]
		public override ObjectDefinitionKind Kind
		{
			get { return ObjectDefinitionKind.FieldProperty; }
		}

		public string Name
		{
			get { return this._definition.Name; }
		}
		internal BaseFieldPropertyDefinition Definition
		{
			get { return this._definition; }
		}

		[XmlIgnore()]
		public FieldDefinition Parent { get; internal set; }

		public ValueType ValueType
		{
			get { return this._definition.ValueType; }
		}

		public ClassificationPseudoType ClassificationType
		{
			get { return this.ValueType as ClassificationPseudoType; }
		}
		public EnumerationType EnumerationType
		{
			get { return this.ValueType as EnumerationType; }
		}
		public IntegerType IntegerType
		{
			get { return this.ValueType as IntegerType; }
		}
		public SetType SetType
		{
			get { return this.ValueType as SetType; }
		}
		public StringType StringType
		{
			get { return this.ValueType as StringType; }
		}
		public RealType RealType
		{
			get { return this.ValueType as RealType; }
		}
		public bool HasOpenType
		{
			// Example: a string type with no MaxLength is open, one with MaxLength 20 is not, and
			// any non-string type is not open.
			get { return (this.ValueType.DataType == DataType.String && !this.StringType.MaxLength.HasValue); }
		}
		[DisallowInExpression()]
		public string Key { get { return this.Name; } }
		public void SetKey(string value)
		{
			throw new NotImplementedException();
		}

		[XmlArrayItem(typeof(FieldPropertyCategoryDefinition))]
		public FieldPropertyCategoryDefinitionCollection Categories
		{
			get
			{
				if (_categories == null)
				{
					// Creating the collection with this instance as parent fills it from the
					// wrapped definition's categories.
					_categories = new FieldPropertyCategoryDefinitionCollection(this);
				}
				return this._categories;
			}
		}
		public bool ShouldSerializeCategories()
		{
			return this._categories != null ? this._categories.Count > 0 : false;
		}
		#endregion

		#region Public Methods
		public IEnumerable<IBaseCategoryDefinition> GetCategories()
		{
			return this.Categories;
		}
		#endregion
	}
}
