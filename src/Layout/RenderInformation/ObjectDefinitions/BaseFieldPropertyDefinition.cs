/*
 * Describes a named field property with a value type and, for enumeration and set types, the
 * categories that type offers. The value-type constructor builds the categories: an enumeration
 * type is used as it is, a set type contributes its member type, and any other data type leaves
 * the collection empty. Categories is created on first read with this instance as parent, and
 * ShouldSerializeCategories leaves it out of the XML when there are no categories.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public class BaseFieldPropertyDefinition : IName, IHasValueType
	{
		#region Private fields
		private ValueType _valueType;
		private BaseFieldPropertyCategoryDefinitionCollection _categories;
		#endregion

		#region Constructor
		/// <summary>
		/// Leaves ValueType null and builds no categories.
		/// </summary>
		public BaseFieldPropertyDefinition()
		{
		}
		public BaseFieldPropertyDefinition(ValueType valueType)
		{
			this._valueType = valueType;

			if (valueType != null)
			{
				EnumerationType enumType = null;
				// Example: a set whose member type has three categories yields the same three
				// category definitions as that enumeration on its own.
				switch (valueType.DataType)
				{
					case DataType.Enumeration:
						enumType = valueType as EnumerationType;
						break;
					case DataType.Set:
						enumType = (valueType as SetType).MemberType;
						break;
				}
				if (enumType != null)
				{
					this.Categories.EnumerationType = enumType;
				}
			}
		}
		#endregion

		#region Public Properties
		[XmlAttribute()]
		public string Name { get; set; }

		/// <summary>
		/// The XML element name follows the runtime type, so each listed subtype keeps its own
		/// element, and a plain ValueType is written as UnknownValueType.
		/// </summary>
		[XmlElement(typeof(ClassificationPseudoType))]
		[XmlElement(typeof(DateType))]
		[XmlElement(typeof(EnumerationType))]
		[XmlElement(typeof(IntegerType))]
		[XmlElement(typeof(RealType))]
		[XmlElement(typeof(StringType))]
		[XmlElement(typeof(TimeType))]
		[XmlElement("UnknownValueType", typeof(ValueType))]
		[XmlElement(typeof(SetType))]
		public ValueType ValueType
		{
			get { return this._valueType; }
			set { this._valueType = value; }
		}

		[XmlArrayItem(typeof(BaseFieldPropertyCategoryDefinition))]
		public BaseFieldPropertyCategoryDefinitionCollection Categories
		{
			get
			{
				// Creating the collection here lets the constructor fill it through this getter
				// and lets ShouldSerializeCategories detect a collection that was never created.
				if (this._categories == null)
				{
					this._categories = new BaseFieldPropertyCategoryDefinitionCollection(this);
				}
				return this._categories;
			}
		}

		public bool ShouldSerializeCategories()
		{
			return this._categories != null ? this._categories.Count > 0 : false;
		}
		#endregion

		#region Public methods

		public IEnumerable<IBaseCategoryDefinition> GetCategories()
		{
			return this.Categories;
		}
		#endregion
	}
}
