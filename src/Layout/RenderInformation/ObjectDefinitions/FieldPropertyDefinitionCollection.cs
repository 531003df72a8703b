/*
 * Collects the field properties of one field, keyed by name. Every way of adding ends in the
 * overridden Add, which sets the item's Parent to the owning field before storing it, so base
 * definitions added one at a time or in bulk are wrapped and linked in the same way.
 */
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public class FieldPropertyDefinitionCollection : IdentifiableCollection<FieldPropertyDefinition>
	{
		#region Private fields
		private FieldDefinition _parent;
		#endregion

		#region Constructors
		internal FieldPropertyDefinitionCollection(FieldDefinition parent)
		{
			this._parent = parent;
		}
		#endregion

		public void Add(BaseFieldPropertyDefinitionCollection fieldProperties)
		{
			// A null source collection adds nothing.
			if (fieldProperties != null)
			{
				foreach (BaseFieldPropertyDefinition definition in fieldProperties)
				{
					this.Add(definition);
				}
			}
		}
		public void Add(BaseFieldPropertyDefinition def)
		{
			this.Add(new FieldPropertyDefinition(def));
		}

		public override void Add(FieldPropertyDefinition item)
		{
			item.Parent = this._parent;
			base.Add(item);
		}
		[AllowInExpression()]
		public FieldPropertyDefinition GetProperty(string name)
		{
			// A name that is not present gives null instead of an exception.
			int index = this.IndexOf(name);
			if (index >= 0)
			{
				return this[index];
			}
			return null;
		}
		[AllowInExpression()]
		public bool PropertyExists(string name)
		{
			return this.IndexOf(name) >= 0;
		}
	}
}
