using System;
using System.Xml.Serialization;
using System.ComponentModel;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.RenderDefinition;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// The controls depending on the answers given by the respondent to the questions within this page.
	/// </summary>
	public class GroupInvolvedFieldsControl : BaseInvolvedFieldsControl
	{
		/// <summary>
		/// Initializes a new instance of the <code>GroupInvolvedFieldsControl</code> class.
		/// </summary>  
		/// <unittest>LayoutUITest.GroupInvolvedFieldsControl_Constructor</unittest>
		public GroupInvolvedFieldsControl()
		{
		}
		#region Properties
    
		/// <summary>
		/// Gets the kind of data object that this control is associated with.
		/// </summary>
		/// <value><see cref="Layout.RenderInformation.DataKind"/>.</value>
		/// <exception cref="ArgumentException">Attempt to set a value that is not supported by the control.</exception>        
		/// <unittest>LayoutUITest.GroupInvolvedFieldsControl_DataKind</unittest>
		public override DataKind DataKind
		{
			get
			{
				return DataKind.Group;
			}
		}
              
		/// <summary>
		/// Gets or sets the data of the control.
		/// </summary>
		/// <exception cref="ArgumentException">.</exception>
		/// <exception cref="ArgumentNullException">Attempt to set the property to a <see langword="null"/> value.</exception>
		/// <unittest>LayoutUITest.GroupInvolvedFieldsControl_DataObject</unittest>
		public override IDataObject DataObject
		{
			set
			{        
				// Any non-group data object, or null, clears the group and so hides the control.
				if (value != null && value.Kind == DataKind)
				{
					Group = value as Group;  
				}
				else
				{
					Group = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the in-Control Definition for this Control.
		/// </summary>     
		/// <unittest>LayoutUITest.GroupInvolvedFieldsControl_Definition</unittest>
		public override ObjectDefinition Definition
		{
			set
			{
				// Only the reference is updated; unsupported or null definitions leave the
				// existing reference untouched.
				if (value != null && Supports(value.Kind))
				{
					GroupDefinition definition = value as GroupDefinition;
					Reference = new GroupReference { GroupName = definition.Name };                                 
				}
			}
		}      
      
		///<summary>
		///Specifies control kind for use with reference to this control.
		///</summary>
		///<value><see cref="Types.ControlKind"/> of the control.</value>
		///<unittest>LayoutUITest.GroupInvolvedFieldsControl_Kind</unittest>
		public override ControlKind Kind
		{
			get { return ControlKind.GroupInvolvedFieldsControl; }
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
		/// Gets the <see cref="Group"/> data object.
		/// </summary>
		[XmlIgnore]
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
					// Without a group there are no involved fields to show, so the control is
					// explicitly hidden.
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
	}
}
