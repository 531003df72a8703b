using System;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Control for showing, toggling or changing several controls into a single panel by means of a
	/// button (checkbox), which represents a group, block, or section, etc.
	/// </summary>
	public class GroupSuppressButton : RouteItemsSuppressButton
	{
		#region Properties
       
		/// <summary>
		/// Gets the kind of data object that this control is associated with.
		/// </summary>
		public override DataKind DataKind
		{
			get
			{
				return DataKind.Group;
			}
		}  
      
		/// <summary>
		/// Determines if the control supports the specified definition kind.
		/// </summary>
		/// <param name="kind">Kind.</param>
		/// <returns>True, if the control supports the specified definition kind; otherwise, false.</returns>
		public override bool Supports(ObjectDefinitionKind kind)
        {
        	switch (kind)
        	{
        		case ObjectDefinitionKind.SectionGroup:        		
        		case ObjectDefinitionKind.PageObjects:
        		case ObjectDefinitionKind.TableGroup:
        			return true;
				default:
					return false;
        	}
        }
        /// <summary>
        /// Specifies control kind for use with reference to this control.
        /// </summary>
        /// <value><see cref="Types.ControlKind"/> of the control.</value>
        public override ControlKind Kind
        {
        	get
        	{
        		return ControlKind.GroupSuppressButton;
        	}             
        }
        
		/// <summary>
		/// Gets or sets the data definition.
		/// </summary>
        public override ObjectDefinition Definition
        {
        	set
        	{
				// The base receives the definition first; the group reference is then set over
				// whatever reference the base assigned.
				base.Definition = value;
				
        		if (value != null && this.Supports(value.Kind))
        		{
        			// Supports passed, so the definition is assumed to be a GroupDefinition.
        			GroupDefinition definition = value as GroupDefinition;
        			Reference = new GroupReference { GroupName = definition.Name };        			        			       			        			        			        		
        		}
        	}
        }
        
		/// <summary>
		/// Gets or sets the data object.
		/// </summary>
		/// <exception cref="ArgumentNullException">Attempt to set the property to a <see langword="null"/> value.</exception>
        public override IDataObject DataObject
        {
        	set
        	{
        		if (value != null && value.Kind == this.DataKind)
        		{
        			this.Group = value as Group;
        			// The button acts on the group's route items, the items it suppresses.
        			this.SetRouteItems(this.Group.RouteItems);
				}
				else
				{
					// A rejected or null object clears the group, which hides the button, and
					// goes through the base setter.
					this.Group = null;
					base.DataObject = null;
				}
        	}
        }
		/// <summary>
		/// Gets or sets the <see cref="Group"/> data object.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public virtual Group Group
		{
			get
			{
				return _group;
			}

			internal set
			{
				_group = value;
				if (value == null)
				{
					// Without a group the button has nothing to act on and is explicitly hidden.
					Visibility.SetTypedExplicit(Types.Visibility.Hidden);
				}
			}
		}
		#endregion Properties
		#region Internal fields
			/// <summary>
			/// The data object from which the data object was derived.
			/// </summary>
		private Group _group;		
		#endregion Internal fields
		#region Helper methods
		/// <summary>
		/// Gets the context variable that the default value should be associated with.
		/// </summary>
		protected override IDataObject GetContextVariable()
		{
			// Default values are evaluated against the bound group, which is null until a data
			// object is set.
			return _group;		
		}
		
		/// <summary>
		/// The default font style for this button.
		/// </summary>
		/// <returns>The default control fontstyle.</returns>
		public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
		{      
			return new StyleableFontDefinition(false);
		}    
		#endregion Helper methods
	}
}
