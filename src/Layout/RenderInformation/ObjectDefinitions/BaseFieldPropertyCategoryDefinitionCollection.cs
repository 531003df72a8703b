/*
 * Keeps the category definitions of one base field property, keyed through the identifiable
 * collection base. The write-only EnumerationType property fills it by turning each meta category
 * into a definition that points back at the parent.
 */
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public class BaseFieldPropertyCategoryDefinitionCollection : IdentifiableCollection<BaseFieldPropertyCategoryDefinition>
	{
		#region Private fields
		private BaseFieldPropertyDefinition _parent;
		#endregion

		#region Constructor
		internal BaseFieldPropertyCategoryDefinitionCollection(BaseFieldPropertyDefinition parent)
		{
			this.Parent = parent;
		}
		#endregion

		#region Public Properties
		[XmlIgnore()]
		public BaseFieldPropertyDefinition Parent
		{
			get { return this._parent; }
			internal set { this._parent = value; }
		}
		#endregion

		#region Internal Properties
		internal EnumerationType EnumerationType
		{
			set
			{
				// A null enumeration type adds nothing.
				if (value != null)
				{
					// Nothing is cleared first, so each assignment adds to the items already held.
					foreach (Meta.ValueTypes.Category category in value.Categories)
					{
						this.Add(new BaseFieldPropertyCategoryDefinition(category, this._parent));
					}
				}
			}
		}
		#endregion
	}
}
