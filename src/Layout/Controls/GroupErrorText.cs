using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Meta;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.RenderDefinition;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Displays all errors within a group.
	/// </summary>
	public class GroupErrorText : RouteItemsErrorText
	{      
		#region Constructors and initializers

		/// <summary>
		/// Initializes a new instance of the <code>GroupErrorText</code> class.
		/// </summary>
		public GroupErrorText()
		{
		}
		#endregion Constructors and initializers

		#region Properties

		/// <summary>
		/// Specifies control kind for use with reference to this control.
		/// </summary>
		/// <value><see cref="Types.ControlKind"/> of the control.</value>
		public override ControlKind Kind
		{
			get
			{
				return ControlKind.GroupErrorText;
			}                                  
		}

		/// <summary>
		/// Gets the kind of data object that this text is associated with.
		/// </summary>
		/// <value><see cref="Layout.RenderInformation.DataKind"/>.</value>
		/// <exception cref="ArgumentException">Attempt to set a value that is not supported by the control.</exception>        
		public override DataKind DataKind
		{
			get
			{
				return DataKind.Group;
			}
		}   
      
		/// <summary>
		/// Determines if the <see cref="DataKind"/> property should be serialized.
		/// </summary>
		/// <returns>Sets if the <see cref="DataKind"/> property should be serialized.</returns>
		/// <unittest>LayoutUITest.GroupErrorText_ShouldSerializeDataKind</unittest>
		public override bool ShouldSerializeDataKind()
		{
			return false;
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
		/// Gets or sets the familiar DataDefinition.
		/// </summary>
		public override ObjectDefinition Definition
		{
			set
			{
				if (value != null && Supports(value.Kind))
				{
					// The text is cleared before rebinding so no text from an earlier definition
					// remains.
					Text.TypedValue.Text = string.Empty;
               
					// Supports admits only group-like kinds, and this cast assumes every such
					// definition is a GroupDefinition.
					GroupDefinition definition = value as GroupDefinition;               
                              
					Reference = new GroupReference { GroupName = definition.Name };
               
					CreateSystemTexts();
                              
					#region Set screen reader text
               
					// Cleared first so that a source yielding nothing leaves no screen reader text
					// from an earlier definition.
					ScreenReaderTextDefinition = null;
               
					int index = -1;
					// For these sources the named role text is looked up first; the fallback
					// switch runs only when it is not found.
					switch (ScreenReaderTextSource.TypedValue)
					{
					case TextRoleTextSource.FieldName:
					case TextRoleTextSource.ScreenReaderRoleText:
					case TextRoleTextSource.KeyWithOrdinalSuffix:
					case TextRoleTextSource.ScreenReaderOrPreferredRoleText:
						index = definition.RoleTexts.IndexOf(this.ScreenReaderRoleName.TypedValue);
						break;                  
					}
               
					if (index >= 0)
					{
						BaseTextDefinition tdef = definition.RoleTexts[index];
                  
						// Only a role text made of a single constant element is used directly; a
						// composite text leaves the screen reader text unset.
						if (tdef != null && tdef.Elements.Count == 1)
						{
							ConstantTextDefinition constTdef = tdef.Elements[0] as ConstantTextDefinition;
							if (constTdef != null)
							{
								this.ScreenReaderTextDefinition = constTdef.Text;
							}
						}
					}
					else
					{
						// Reached when no role text index was found, including sources that never
						// look one up.
						switch (ScreenReaderTextSourceProperty)
						{
						case TextRoleTextSource.None:
							break;
                     
						case TextRoleTextSource.FieldName:
						case TextRoleTextSource.FieldNameWithOrdinalSuffix:
							this.ScreenReaderTextDefinition = definition.Name;
							break;
                     
						case TextRoleTextSource.Key:
						case TextRoleTextSource.KeyWithOrdinalSuffix:
							// For key sources a system text is created from the configured key
							// instead of setting a literal text.
							this.ScreenReaderSystemText = new SystemText();                                                                   
							this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
							break;                                                                                  
                     
						case TextRoleTextSource.PreferredRoleText:
						case TextRoleTextSource.ScreenReaderOrPreferredRoleText:
							this.ScreenReaderTextDefinition = GetScreenReaderText();
							break;
						}
					}

					#endregion Set screen reader text
               
					#region Set tooltip

					// The tooltip is resolved the same way as the screen reader text: role text
					// lookup first, then fallback by source.
					ToolTipDefinition = null;
                  
					// Evaluate tooltip
					index = -1;
                  
					switch (ToolTipTextSource.TypedValue)
					{
					case TextRoleTextSource.FieldName:
					case TextRoleTextSource.ScreenReaderRoleText:
					case TextRoleTextSource.KeyWithOrdinalSuffix:
					case TextRoleTextSource.ScreenReaderOrPreferredRoleText:
						index = definition.RoleTexts.IndexOf(ToolTipRoleName.TypedValue);
						break;                  
					}
                  
					if (index >= 0)
					{
						BaseTextDefinition tdef = definition.RoleTexts[index];
						if (tdef != null && tdef.Elements.Count == 1)
						{
							ConstantTextDefinition constTdef = tdef.Elements[0] as ConstantTextDefinition;
							if (constTdef != null)                           
							{
								// The constant text is wrapped as rich text, because the tooltip
								// holds markup.
								this.ToolTipDefinition = new RichText(constTdef.Text);                                                                                            
							}
						}
					}
					else
					{
						switch (ToolTipTextSourceProperty)
						{
						case TextRoleTextSource.None: // -> Do nothing
							break;
                     
						case TextRoleTextSource.FieldName:
						case TextRoleTextSource.FieldNameWithOrdinalSuffix:                                     
							this.ToolTipDefinition = new RichText(definition.Name);                                                                       
							break;
                     
						case TextRoleTextSource.Key:
						case TextRoleTextSource.KeyWithOrdinalSuffix:                                     
							ToolTipSystemText = new SystemText();
							ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
							break;
                     
						case TextRoleTextSource.PreferredRoleText:
						case TextRoleTextSource.ScreenReaderOrPreferredRoleText:
							this.ToolTipDefinition = this.ToolTipText.TypedValue;
							break;
						}                  
					}                  
					#endregion Set tooltip
				}
			}
		}

		/// <summary>
		/// Gets or sets the data definition.
		/// </summary>
		/// <exception cref="ArgumentException">.</exception>
		/// <exception cref="ArgumentNullException">Attempt to set the property to a <see langword="null"/> value.</exception>
		public override IDataObject DataObject
		{
			set
			{
				// The text is cleared on every assignment, even when the object is rejected.
				Text.TypedValue.Text = string.Empty;
				// Only a group data object is accepted; anything else, including null, resets the
				// group and the base binding.
				if (value != null && value.Kind == DataKind)
				{
					Group = value as Group;
					// The error text is built from the group's route items, so it follows the
					// errors inside the group.
					SetRouteItems(Group.RouteItems);
				}
				else
				{
					Group = null;
					base.DataObject = null;
				}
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
					// Without a group there is nothing to report, so the control is explicitly
					// hidden.
					Visibility.SetTypedExplicit(Types.Visibility.Hidden);
				}
			}
		}
		/// <summary>
		/// The default font style for this error text.
		/// </summary>
		/// <returns>The default control fontstyle.</returns>
		public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
		{
			StyleableFontDefinition fontDefinition = new StyleableFontDefinition(false);
			// Error text defaults to a red font; false is passed to the StyleableFontDefinition
			// constructor.
			fontDefinition.Color.SetTypedExplicit(Colors.Red);
			return fontDefinition;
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
			// Default values are evaluated with the bound group as context, which is null until a
			// group is set.
			return _group;
		}
		#endregion Helper methods      
   }
}
