/*
 * Defines an abstract button whose screen-reader text and tool tip come from named text roles.
 * Three role-name strings and a local-or-qualified name choice live in the property bag. Each is
 * mirrored as an XML attribute, with a ShouldSerialize method that leaves out empty or
 * non-applicable values. Assigning an object definition resolves both texts from the definition's
 * constant role texts, or else from the configured text source. Assigning a data object then fills
 * only whichever of the two texts is still null, using a prepared system text, the data model's
 * role texts or the base class's fallbacks.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
	public abstract class TextRoleButton : BindableButton
	{
		internal const string RoleNameName = "RoleName";
		internal const string ScreenReaderRoleNameName = "ScreenReaderRoleName";
		internal const string ToolTipRoleNameName = "ToolTipRoleName";
		public const string TextSourceName = "TextSource";
		public const string SelectedNameName = "SelectedName";

		/// <summary>
		/// Tells whether a text source names a role that can be looked up among role texts: Role1,
		/// SystemRole1, ImageRole1 and Text return true, and every other source returns false. The
		/// DataObject setter checks this before asking the data object for a role text.
		/// </summary>
		protected bool IsBindable(TextRoleTextSource textRoleTextSource)
		{
			switch (textRoleTextSource)
			{
				case TextRoleTextSource.Role1:
				case TextRoleTextSource.SystemRole1:
				case TextRoleTextSource.ImageRole1:
					return true;
				default:
					return textRoleTextSource == TextRoleTextSource.Text;
			}
		}

		/// <summary>
		/// Registers the role-name and selected-name properties after the base ones, so each
		/// GetProperty lookup below finds an entry; all are non-styleable, and the three role names
		/// start empty.
		/// </summary>
		protected override void InitProperties()
		{
			base.InitProperties();

			//add properties to the property bag		
			AddProperty(RoleNameName, new Property<string>(String.Empty)
											  {
												  IsStyleable = false,
												  IsEmptyAllowed = true,
												  IsConditionalValueAllowed = false,
												  PropertyEditor = PropertyEditor.Text
											  });
			// Unlike the other two role names, this one leaves IsConditionalValueAllowed at its
			// default.
			AddProperty(ScreenReaderRoleNameName, new Property<string>(String.Empty)
											  {
												  IsStyleable = false,
												  IsEmptyAllowed = true,
												  PropertyEditor = PropertyEditor.Text
											  });
			AddProperty(ToolTipRoleNameName, new Property<string>(String.Empty)
											  {
												  IsStyleable = false,
												  IsEmptyAllowed = true,
												  IsConditionalValueAllowed = false,
												  PropertyEditor = PropertyEditor.Text
											  });
			// Defaults to LocalName, which is the value ShouldSerializeSelectedNameProperty treats
			// as not worth writing.
			AddProperty(SelectedNameName, new Property<DisplayName>(DisplayName.LocalName) { IsStyleable = false });
		}

		/// <summary>
		/// The RoleName property gets or sets the RoleName that must be used by the control to get the text to display.
		/// </summary>
		[Description("The value indicates which text role of the control should be used to determine the text to display")]
		public Property<string> RoleName
		{
			get { return GetProperty(RoleNameName, true) as Property<string>; }
		}

		/// <summary>
		/// String mirror of RoleName for the XML attribute; setting it goes through
		/// SetTypedExplicit on the underlying property.
		/// </summary>
		[XmlAttribute(AttributeName = RoleNameName)]
		public string RoleNameProperty
		{
			get { return RoleName.TypedValue; }
			set { RoleName.SetTypedExplicit(value); }
		}

		/// <summary>
		/// The XML serializer finds this by naming convention; an empty role name is left out, so a
		/// missing attribute reads back as the empty default.
		/// </summary>
		public virtual bool ShouldSerializeRoleNameProperty()
		{
			return !String.IsNullOrEmpty(RoleName.TypedValue);
		}

		public string GetRoleName()
		{
			return RoleName.TypedValue;
		}

		public virtual bool IsRoleNameReadOnly()
		{
			return false;
		}

		public Property<string> ScreenReaderRoleName
		{
			get { return GetProperty(ScreenReaderRoleNameName, true) as Property<string>; }
		}

		[XmlAttribute(AttributeName = ScreenReaderRoleNameName)]
		public string ScreenReaderRoleNameProperty
		{
			get { return ScreenReaderRoleName.TypedValue; }
			set { ScreenReaderRoleName.SetTypedExplicit(value); }
		}

		/// <summary>
		/// Written only when the screen-reader source uses a role name and that name is non-empty,
		/// so a role name left over after switching the source to Literal is not serialized.
		/// </summary>
		public virtual bool ShouldSerializeScreenReaderRoleNameProperty()
		{
			return !IsScreenReaderRoleNameReadOnly() && !String.IsNullOrEmpty(GetScreenReaderRoleName());
		}

		public string GetScreenReaderRoleName()
		{
		    return ScreenReaderRoleName.TypedValue;
		}

		/// <summary>
		/// Read-only exactly when IsBindable would return false for the current screen-reader
		/// source, so the role name is editable only for Role1, SystemRole1, ImageRole1 and Text.
		/// </summary>
		public virtual bool IsScreenReaderRoleNameReadOnly()
		{
			return ScreenReaderTextSource.TypedValue != TextRoleTextSource.Role1
			       && ScreenReaderTextSource.TypedValue != TextRoleTextSource.SystemRole1
			       && ScreenReaderTextSource.TypedValue != TextRoleTextSource.ImageRole1
			       && ScreenReaderTextSource.TypedValue != TextRoleTextSource.Text;
		}

		public Property<string> ToolTipRoleName
		{
			get { return GetProperty(ToolTipRoleNameName, true) as Property<string>; }
		}

		[XmlAttribute(AttributeName = ToolTipRoleNameName)]
		public string ToolTipRoleNameProperty
		{
			get { return ToolTipRoleName.TypedValue; }
			set { ToolTipRoleName.SetTypedExplicit(value); }
		}

		public virtual bool ShouldSerializeToolTipRoleNameProperty()
		{
			// Same rule as for the screen-reader role name, applied to the tool-tip source.
			return !IsToolTipRoleNameReadOnly() && !String.IsNullOrEmpty(GetToolTipRoleName());
		}

		public string GetToolTipRoleName()
		{
		    return ((Property<string>) GetProperty(ToolTipRoleNameName, true)).TypedValue;
		}

		public virtual bool IsToolTipRoleNameReadOnly()
		{
			return ToolTipTextSource.TypedValue != TextRoleTextSource.Role1
			       && ToolTipTextSource.TypedValue != TextRoleTextSource.SystemRole1
			       && ToolTipTextSource.TypedValue != TextRoleTextSource.ImageRole1
			       && ToolTipTextSource.TypedValue != TextRoleTextSource.Text;
		}

		/// <summary>
		/// The SelectedName property specifies whether to use LocalName or QualifiedName of the bound data object to build the text
		/// </summary>
		[Description("This value determines whether the local name or, to eliminate ambiguity, the fully qualified name of the bound element should be displayed")]
		public Property<DisplayName> SelectedName
		{
			get { return  GetProperty(SelectedNameName, true) as Property<DisplayName>; }
		}

		[XmlAttribute(AttributeName = SelectedNameName)]
		public DisplayName SelectedNameProperty
		{
			get { return SelectedName.TypedValue; }
			set { SelectedName.SetTypedExplicit(value); }
		}

		/// <summary>
		/// Only a QualifiedName or other non-default choice is written.
		/// </summary>
		public bool ShouldSerializeSelectedNameProperty()
		{
			return SelectedNameProperty != DisplayName.LocalName;
		}

		public virtual bool IsSelectedNameReadOnly()
		{
			return false;
		}

		/// <summary>
		/// Only the setter is overridden; a null value, an unsupported kind or a definition without
		/// role texts leaves both texts as they were.
		/// </summary>
		public override ObjectDefinition Definition
		{
			set
			{
				if (value != null)
				{
					if (Supports(value.Kind) && value is IHasRoleTextDefinitions)
					{
						var textsDefinition = value as IHasRoleTextDefinitions;
						// Cleared first, so that when nothing below resolves a text, the
						// DataObject setter sees null and supplies it from the data model.
						ScreenReaderTextDefinition = null;
						int index = -1;
						// Only role-based sources search the definition's role texts; other
						// sources keep index at -1 and go to the fallback switch. For example,
						// source Text with a role name absent from RoleTexts gives -1, so the
						// definition's name is used below.
						switch (ScreenReaderTextSource.TypedValue)
						{
							case TextRoleTextSource.Role1:
							case TextRoleTextSource.SystemRole1:
							case TextRoleTextSource.ImageRole1:
							case TextRoleTextSource.Text:
								index = textsDefinition.RoleTexts.IndexOf(ScreenReaderRoleName.TypedValue);
								break;
						}
						if (index >= 0)
						{
							var roleTextDefinition = textsDefinition.RoleTexts[index];
							if (roleTextDefinition != null)
							{
								// Only a role text made of exactly one constant element is taken.
								// Two elements, or one non-constant element, leave the text null
								// for the DataObject setter to fill.
								if (roleTextDefinition.Elements.Count == 1)
								{
									var constantText = roleTextDefinition.Elements[0] as ConstantTextDefinition;
									if (constantText != null)
										ScreenReaderTextDefinition = constantText.Text;
								}
							}
						}
						else
							switch (ScreenReaderTextSourceProperty)
							{
								// Fallback when no role text matched. None sets nothing. Text and
								// Attribute use the definition's name if it has one. The system
								// sources prepare a SystemText keyed by ScreenReaderTextKey for
								// the DataObject setter to read. ImageRole1 and Literal hand off
								// to SetLiteralScreenReaderTextDefinition. Role1 has no case, so
								// an unmatched Role1 role leaves the text null.
								case TextRoleTextSource.None:
									break;
								case TextRoleTextSource.Text:
								case TextRoleTextSource.Attribute:
								    {
								        var named = value as IName;
								        if (named != null)
								            ScreenReaderTextDefinition = named.Name;
								    }
								    break;
								case TextRoleTextSource.SystemText:
								case TextRoleTextSource.SystemRole1:
									ScreenReaderSystemText = new SystemText();
									ScreenReaderSystemText.Key = ScreenReaderTextKey.TypedValue;
									break;
								case TextRoleTextSource.ImageRole1:
								case TextRoleTextSource.Literal:
									SetLiteralScreenReaderTextDefinition();
									break;
							}


						// Same resolution for the tool tip, keyed by ToolTipRoleName and
						// ToolTipKey, except that resolved strings are wrapped in RichText.
						ToolTipDefinition = null;
						index = -1;
						switch (ToolTipTextSource.TypedValue)
						{
							case TextRoleTextSource.Role1:
							case TextRoleTextSource.SystemRole1:
							case TextRoleTextSource.ImageRole1:
							case TextRoleTextSource.Text:
								index = textsDefinition.RoleTexts.IndexOf(ToolTipRoleName.TypedValue);
								break;
						}
						if (index >= 0)
						{
							var roleTextDefinition = textsDefinition.RoleTexts[index];
							if (roleTextDefinition != null)
							{
								if (roleTextDefinition.Elements.Count == 1)
								{
									var constantText = roleTextDefinition.Elements[0] as ConstantTextDefinition;
									if (constantText != null)
										ToolTipDefinition = new RichText(constantText.Text);
								}
							}
						}
						else
							switch (ToolTipTextSourceProperty)
							{
								case TextRoleTextSource.None:
									break;
								// An unmatched Role1 tool-tip role sets nothing here, leaving the
								// DataObject setter to try the data model.
								case TextRoleTextSource.Role1:
									break;
								case TextRoleTextSource.Text:
								case TextRoleTextSource.Attribute:
								    {
								        var named = value as IName;
								        if (named != null)
								            ToolTipDefinition = new RichText(named.Name);
								    }
								    break;
								case TextRoleTextSource.SystemText:
								case TextRoleTextSource.SystemRole1:
									ToolTipSystemText = new SystemText();
									ToolTipSystemText.Key = ToolTipKey.TypedValue;
									break;
								case TextRoleTextSource.ImageRole1:
								case TextRoleTextSource.Literal:
									SetLiteralToolTipDefinition();
									break;
							}
					}

				}
			}
		}

		public override IDataObject DataObject
		{
			set
			{
				// Only a data object of this control's DataKind that carries role texts is used;
				// anything else leaves both texts as the Definition setter left them.
				if (value != null && value.Kind == DataKind && value is IHasRoleTexts)
				{
				    var dataContainer = value as IHasRoleTexts;
				    //if the control does not have screenreader text definition we need to look in the datamodel for the text
				    if (ScreenReaderTextDefinition == null)
				    {
				        // A SystemText prepared by the Definition setter takes precedence over
				        // role texts from the data model.
				        if (ScreenReaderSystemText != null)
				            ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
				        else if (ScreenReaderTextSource.TypedValue != TextRoleTextSource.None) // when none then there is no screenreader
				        {
				            //the screen reader text in the data model defines the rolename that the value determines.
				            //and there is something in it, else fall back to the value
				            if (IsBindable(ScreenReaderTextSource.TypedValue) &&
				                dataContainer.RoleTextExists(ScreenReaderRoleName.TypedValue))
				                ScreenReaderTextDefinition = dataContainer.GetRoleText(ScreenReaderRoleName.TypedValue);
				            else
				                ScreenReaderTextDefinition = GetScreenReaderText();
				        }
				    }

				    // Mirrors the screen-reader steps; when the data has no matching role text,
				    // SetToolTipDefinitionFromExpression is left to build the tool tip.
				    if (ToolTipDefinition == null)
				    {
				        if (ToolTipSystemText != null)
				            ToolTipDefinition = new RichText(ToolTipSystemText.Text);
				        else if (ToolTipTextSource.TypedValue != TextRoleTextSource.None) // WHEN none then there is no tooltip definition
				        {
				            if (IsBindable(ToolTipTextSource.TypedValue) && dataContainer.RoleTextExists(ToolTipRoleName.TypedValue))
				                ToolTipDefinition = new RichText(dataContainer.GetRoleText(ToolTipRoleName.TypedValue));
				            else
				                SetToolTipDefinitionFromExpression();
				        }
				    }
				}
			}
		}
	}
}
