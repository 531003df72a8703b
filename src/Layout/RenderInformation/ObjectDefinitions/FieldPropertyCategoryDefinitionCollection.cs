/*
 * Holds the category wrappers of one field property.
 */
using System.Xml.Serialization;

using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public class FieldPropertyCategoryDefinitionCollection : IdentifiableCollection<FieldPropertyCategoryDefinition>
	{
		#region Private fields
		private FieldPropertyDefinition _parent;
		#endregion

		internal FieldPropertyCategoryDefinitionCollection(FieldPropertyDefinition parent)
		{
			this.Parent = parent;
		}

		#region Public Properties
		[XmlIgnore()]
		public FieldPropertyDefinition Parent
		{
			get { return this._parent; }
			internal set
			{
				this._parent = value;

				// Only an empty collection is filled, so assigning Parent again does not add the
				// categories a second time.
				if (value != null && Count == 0)
				{
					// Each base category is wrapped so that it points back to the new parent.
					foreach (BaseFieldPropertyCategoryDefinition category in value.Definition.Categories)
					{
						this.Add(new FieldPropertyCategoryDefinition(category, this._parent));
					}
				}
			}
		}
		#endregion
	}
}
