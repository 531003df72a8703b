/*
 * A radio-button layout control bound to a single response field, carrying two parallel sets of
 * text settings: one for screen-reader text and one for the tool tip. Each set has a text-source
 * property, which defaults to Inherited, and a role-name property, which defaults to "Question".
 * The read-only checks decide which related properties apply for a given source. The Definition
 * setter takes a field definition, rebuilds the reference and derives both texts from the field's
 * role texts or a per-source fallback. The DataObject setter later fills in whichever text is
 * still null from runtime field data. The XML wrapper properties and their ShouldSerialize methods
 * keep default values out of the saved layout.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
	public class ResponseRadioButton : BaseControl, IBindToDataObject, IHaveObjectReference, IBindToActiveDataObject, IBindToObjectDefinition
	{
		/// <summary>
		/// Keys for the property bag: AddProperty registers each name once in InitProperties, and
		/// the typed accessors look it up again with GetProperty.
		/// </summary>
		internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";
		internal const string ScreenReaderRoleNameName = "ScreenReaderRoleName";
		internal const string ToolTipTextSourceName = "ToolTipTextSource";
		internal const string ToolTipRoleNameName = "ToolTipRoleName";

		/// <summary>
		/// Backing field for BindsToActiveField; the constructor sets it to false, which is also
		/// the value that is never serialized.
		/// </summary>
		private bool _bindsToActiveField;

		public ResponseRadioButton()
		{
			BindsToActiveField = false;
		}

		/// <summary>
		/// True for Auto, LabelOrTip, QuestionOrTip and Name, the four sources whose text may come
		/// from a field role text; the default branch only lets Name through. The same set drives
		/// the role-name read-only checks and the switches in the Definition setter.
		/// </summary>
		protected bool IsBindable(TextRoleTextSource textRoleTextSource)
		{
			switch (textRoleTextSource)
			{
				case TextRoleTextSource.Auto:
				case TextRoleTextSource.LabelOrTip:
				case TextRoleTextSource.QuestionOrTip:
					return true;
				default:
					return textRoleTextSource == TextRoleTextSource.Name;
			}
		}


		/// <summary>
		/// The four properties are neither styleable nor conditional, so each holds a single
		/// explicit or default value. The role names may be empty and default to "Question".
		/// </summary>
		protected override void InitProperties()
		{
			base.InitProperties();

			AddProperty(ScreenReaderTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.Inherited)
			{
				IsStyleable = false,
				IsConditionalValueAllowed = false,
			});
			AddProperty(ScreenReaderRoleNameName, new Property<string>("Question")
			{
				IsStyleable = false,
				IsEmptyAllowed = true,
				IsConditionalValueAllowed = false,
				PropertyEditor = PropertyEditor.RoleName,
			});
			AddProperty(ToolTipTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.Inherited)
			{
				IsStyleable = false,
				IsConditionalValueAllowed = false,
			});
			AddProperty(ToolTipRoleNameName, new Property<string>("Question")
			{
				IsStyleable = false,
				IsEmptyAllowed = true,
				IsConditionalValueAllowed = false,
				PropertyEditor = PropertyEditor.RoleName,
			});
		}

		/// <summary>
		/// Background is still created as usual but is hidden from the property grid for this
		/// control.
		/// </summary>
		protected override PritaNor.Blaise.Layout.Types.Property CreateProperty(string name)
		{
			Property result = base.CreateProperty(name);
			
			if (name == BackgroundName)
			{
				result.ShowInPropertyGrid = false;
			}
			return result;
		}


		public override ControlKind Kind
		{
			get { return ControlKind.ResponseRadioButton; }
		}

		[SizeProperty]
		[System.ComponentModel.Description("With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source")]
		public Property<TextRoleTextSource> ScreenReaderTextSource
		{
			get { return (GetProperty(ScreenReaderTextSourceName, true) as Property<TextRoleTextSource>); }
		}

		/// <summary>
		/// XML wrapper: reading returns the effective value, and writing stores it as an explicit
		/// value.
		/// </summary>
		[XmlAttribute(AttributeName = "ScreenReaderTextSource")]
		public TextRoleTextSource ScreenReaderTextSourceProperty
		{
			get { return ScreenReaderTextSource.TypedValue; }
			set { ScreenReaderTextSource.SetTypedExplicit(value); }
		}

		/// <summary>
		/// Inherited is the registered default, so it is left out of the XML.
		/// </summary>
		public virtual bool ShouldSerializeScreenReaderTextSourceProperty()
		{
			return ScreenReaderTextSource.TypedValue != TextRoleTextSource.Inherited;
		}

		public Property<string> ScreenReaderRoleName
		{
			get { return (GetProperty(ScreenReaderRoleNameName, true) as Property<string>); }
		}

		[XmlAttribute(AttributeName = "ScreenReaderRoleName")]
		public string ScreenReaderRoleNameProperty
		{
			get { return ScreenReaderRoleName.TypedValue; }
			set { ScreenReaderRoleName.SetTypedExplicit(value); }
		}

		/// <summary>
		/// Written only while the role name applies to the current source. It is then written
		/// unless it is explicitly set to "Question" in any letter case; for example, an explicit
		/// "question" is omitted, while a non-explicit value is always written.
		/// </summary>
		public bool ShouldSerializeScreenReaderRoleNameProperty()
		{
			return !IsScreenReaderRoleNameReadOnly() &&
				(!ScreenReaderRoleName.UseExplicit || !String.Equals(ScreenReaderRoleNameProperty, "Question", StringComparison.OrdinalIgnoreCase));
		}

		public string GetScreenReaderRoleName()
		{
			return (GetProperty(ScreenReaderRoleNameName, true) as Property<string>).TypedValue;
		}

		/// <summary>
		/// The role name is editable only for the four sources IsBindable accepts; for any other
		/// source it is read-only.
		/// </summary>
		public bool IsScreenReaderRoleNameReadOnly()
		{
			return (ScreenReaderTextSource.TypedValue != TextRoleTextSource.Auto &&
				ScreenReaderTextSource.TypedValue != TextRoleTextSource.LabelOrTip &&
				ScreenReaderTextSource.TypedValue != TextRoleTextSource.QuestionOrTip &&
				ScreenReaderTextSource.TypedValue != TextRoleTextSource.Name);
		}

		/// <summary>
		/// Literal text is editable for Specified and for QuestionOrTip, where it serves as the
		/// fallback when no role text is found.
		/// </summary>
		public override bool IsScreenReaderTextReadOnly()
		{
			return (ScreenReaderTextSource.TypedValue != TextRoleTextSource.Specified &&
				ScreenReaderTextSource.TypedValue != TextRoleTextSource.QuestionOrTip);
		}

		/// <summary>
		/// A text key is editable for SpecifiedKey and for LabelOrTip, the latter using the key as
		/// its fallback, as the Definition setter's fallback branch shows.
		/// </summary>
		public override bool IsScreenReaderTextKeyReadOnly()
		{
			return (ScreenReaderTextSource.TypedValue != TextRoleTextSource.SpecifiedKey &&
				ScreenReaderTextSource.TypedValue != TextRoleTextSource.LabelOrTip);
		}

		[SizeProperty]
		[System.ComponentModel.Description("With the ToolTipTextSource property you can set whether there should be a tool tip and if so which bound element should be its source")]
		public Property<TextRoleTextSource> ToolTipTextSource
		{
			get { return (GetProperty(ToolTipTextSourceName, true) as Property<TextRoleTextSource>); }
		}

		[XmlAttribute(AttributeName = "ToolTipTextSource")]
		public TextRoleTextSource ToolTipTextSourceProperty
		{
			get { return ToolTipTextSource.TypedValue; }
			set { ToolTipTextSource.SetTypedExplicit(value); }
		}

		public virtual bool ShouldSerializeToolTipTextSourceProperty()
		{
			return ToolTipTextSource.TypedValue != TextRoleTextSource.Inherited;
		}

		public Property<string> ToolTipRoleName
		{
			get { return (GetProperty(ToolTipRoleNameName, true) as Property<string>); }
		}

		[XmlAttribute(AttributeName = "ToolTipRoleName")]
		public string ToolTipRoleNameProperty
		{
			get { return ToolTipRoleName.TypedValue; }
			set { ToolTipRoleName.SetTypedExplicit(value); }
		}

		public bool ShouldSerializeToolTipRoleNameProperty()
		{
			return !IsToolTipRoleNameReadOnly() &&
				(!ToolTipRoleName.UseExplicit || !String.Equals(ToolTipRoleNameProperty, "Question", StringComparison.OrdinalIgnoreCase));
		}

		public string GetToolTipRoleName()
		{
			return (GetProperty(ToolTipRoleNameName, true) as Property<string>).TypedValue;
		}

		public bool IsToolTipRoleNameReadOnly()
		{
			return (ToolTipTextSource.TypedValue != TextRoleTextSource.Auto &&
				ToolTipTextSource.TypedValue != TextRoleTextSource.LabelOrTip &&
				ToolTipTextSource.TypedValue != TextRoleTextSource.QuestionOrTip &&
				ToolTipTextSource.TypedValue != TextRoleTextSource.Name);
		}

		public override bool IsToolTipTextReadOnly()
		{
			return (ToolTipTextSource.TypedValue != TextRoleTextSource.Specified &&
				ToolTipTextSource.TypedValue != TextRoleTextSource.QuestionOrTip);
		}

		public override bool IsToolTipKeyReadOnly()
		{
			return (ToolTipTextSource.TypedValue != TextRoleTextSource.SpecifiedKey &&
				ToolTipTextSource.TypedValue != TextRoleTextSource.LabelOrTip);
		}


		/// <summary>
		/// For the tool-tip text property, matched case-insensitively, the font comes from
		/// ToolTipRoleName when that role name applies, and otherwise no font name is given. Every
		/// other property name falls through to the base class.
		/// </summary>
		public override string GetRoleTextFontName(string propertyName)
		{
			if (propertyName.Equals(ToolTipTextName, StringComparison.OrdinalIgnoreCase))
			{
				if (IsToolTipRoleNameReadOnly() == false)
				{ bool ignore;
					return GetFontName(ToolTipRoleName, false, out ignore);
				}
				// else
				return null;
			}
			// else
			return base.GetRoleTextFontName(propertyName);
		}

		/// <summary>
		/// This control always binds to a field.
		/// </summary>
		public DataKind DataKind
		{
			get { return DataKind.Field; }
		}

       /// <summary>
       /// A value that is not a DataField leaves Field null. Each text is resolved only while its
       /// definition is still null. System text wins first; otherwise, for a source other than
       /// Inherited, bindable sources use the field's role text when it exists, and anything else
       /// falls back to the locally defined text. For example, with Auto and role "Question", a
       /// field with that role text supplies it; without it, GetScreenReaderText is used.
       /// </summary>
       public IDataObject DataObject
		{
			set
			{
				Field = (value as DataField);

				if (ScreenReaderTextDefinition == null)
				{
					if (ScreenReaderSystemText != null)
					{
						// Screen-reader text is stored as the raw system text, while the tool tip
						// wraps the same kind of text in RichText.
						ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
					}
					else
					{
						// An Inherited source leaves the screen-reader definition null.
						if (ScreenReaderTextSource.TypedValue != TextRoleTextSource.Inherited)
						{
							if (IsBindable(ScreenReaderTextSource.TypedValue) && Field.RoleTextExists(ScreenReaderRoleName.TypedValue))
							{
								ScreenReaderTextDefinition = Field.GetRoleText(ScreenReaderRoleName.TypedValue);
							}
							else
							{
								ScreenReaderTextDefinition = GetScreenReaderText();
							}
						}
					}
				}

				if (ToolTipDefinition == null)
				{
					if (ToolTipSystemText != null)
					{
						ToolTipDefinition = new RichText(ToolTipSystemText.Text);
					}
					else
					{
						if (ToolTipTextSource.TypedValue != TextRoleTextSource.Inherited)
						{
							if (IsBindable(ToolTipTextSource.TypedValue) && Field.RoleTextExists(ToolTipRoleName.TypedValue))
							{
								ToolTipDefinition = new RichText(Field.GetRoleText(ToolTipRoleName.TypedValue));
							}
							else
							{
								SetToolTipDefinitionFromExpression();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each element name maps to one concrete reference type, so the serializer writes the
		/// reference under the name of its runtime type and restores that type when reading.
		/// </summary>
		[XmlElement("FieldReference", typeof(FieldReference))]
		[XmlElement("CategoryReference", typeof(CategoryReference))]
		[XmlElement("SpecialAnswerReference", typeof(SpecialAnswerReference))]
		[XmlElement("ActiveFieldReference", typeof(ActiveFieldReference))]
		[XmlElement("InterviewStateReference", typeof(InterviewStateReference))]
		public ObjectReference Reference { get; set; }

		/// <summary>
		/// The reference element is omitted entirely when no reference is set.
		/// </summary>
		public bool ShouldSerializeReference()
		{
			return this.Reference != null;
		}

		/// <summary>
		/// Filled at runtime by the DataObject setter and never serialized.
		/// </summary>
		private DataField _field;
		[XmlIgnore]
		public DataField Field
		{
			get { return this._field; }
			internal set { this._field = value; }
		}

		[XmlAttribute]
		public bool BindsToActiveField
		{
			get { return this._bindsToActiveField; }
			set { this._bindsToActiveField = value; }
		}

		/// <summary>
		/// The attribute is written only when it is true.
		/// </summary>
		public bool ShouldSerializeBindsToActiveField()
		{
			return BindsToActiveField;
		}

		/// <summary>
		/// Acts only on a non-null definition of ResponseControlDefinition kind. It points
		/// Reference at the field by name, then resets and rebuilds first the screen-reader text
		/// and then the tool tip from that field definition.
		/// </summary>
		public ObjectDefinition Definition
		{
			set
			{
				if (value != null && Supports(value.Kind))
				{
					FieldDefinition fd = value as FieldDefinition;
					this.Reference = new FieldReference() { FieldName = fd.Name };
					// "apply" screen reader text settings from field definition:
					ScreenReaderTextDefinition = null;     // reset screen reader text
					// Stays -1 for sources outside the bindable four, and also when the role name
					// is not among the field's role texts; either way the fallback switch below
					// runs.
					int screenReaderRoleNameIndex = -1;
					switch (ScreenReaderTextSource.TypedValue)
					{
						case TextRoleTextSource.Name:
						case TextRoleTextSource.Auto:
						case TextRoleTextSource.LabelOrTip:
						case TextRoleTextSource.QuestionOrTip:
							// first check whether a rolename is defined for the field
							screenReaderRoleNameIndex = fd.RoleTexts.IndexOf(ScreenReaderRoleName.TypedValue);
							break;
					}
					// A role text is used only when it consists of exactly one constant element.
					// Otherwise the definition stays null, a state the DataObject setter treats as
					// unset.
					if (screenReaderRoleNameIndex >= 0)
					{
						BaseTextDefinition language = fd.RoleTexts[screenReaderRoleNameIndex];
						if (language != null)
						{
							if (language.Elements.Count == 1)     // might be more, but in hat case we don't support this! E.g $QUESTION (." "  if ps_language=2)$Age ((age of respondent))$
							{
								ConstantTextDefinition constText = language.Elements[0] as ConstantTextDefinition;
								if (constText != null)
								{   // use constant text element
									this.ScreenReaderTextDefinition = constText.Text;
								}
							}
						}
					}
					else
					{   // no role name defined for field
						// Fallback per source when no role text was found. Name and FieldName use
						// the field name, SpecifiedKey and LabelOrTip create a system text from
						// the key, and Specified and QuestionOrTip use the literal text. Auto and
						// Inherited leave the definition null.
						switch (this.ScreenReaderTextSourceProperty)
						{
							case TextRoleTextSource.Inherited:   // means "automatic" in code generation mode (what the root item gets as default)
								break;
							case TextRoleTextSource.Name:
							case TextRoleTextSource.FieldName:
								this.ScreenReaderTextDefinition = fd.Name;
								break;
							case TextRoleTextSource.SpecifiedKey:
							case TextRoleTextSource.LabelOrTip:
								// Replaces any earlier system text. The DataObject setter prefers
								// this system text over role texts.
								this.ScreenReaderSystemText = new SystemText();
								this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
								break;
							case TextRoleTextSource.Specified:
							case TextRoleTextSource.QuestionOrTip:
								SetLiteralScreenReaderTextDefinition();
								break;
						}
					}

					// "apply" tooltip settings from field definition:
					ToolTipDefinition = null;      // reset Tool Tip
					int tooltipRoleNameIndex = -1;
					switch (this.ToolTipTextSource.TypedValue)
					{
						case TextRoleTextSource.Name:
						case TextRoleTextSource.Auto:
						case TextRoleTextSource.LabelOrTip:
						case TextRoleTextSource.QuestionOrTip:
							// first check whether a rolename is defined for the field
							tooltipRoleNameIndex = fd.RoleTexts.IndexOf(ToolTipRoleName.TypedValue);
							break;
					}
					if (tooltipRoleNameIndex >= 0)
					{
						BaseTextDefinition language = fd.RoleTexts[tooltipRoleNameIndex];
						if (language != null)
						{
							if (language.Elements.Count == 1)     // might be more, but in hat case we don't support this! E.g $QUESTION (." "  if ps_language=2)$Age ((age of respondent))$
							{
								ConstantTextDefinition constText = language.Elements[0] as ConstantTextDefinition;
								if (constText != null)
								{   // use constant text element
									this.ToolTipDefinition = new RichText(constText.Text);
								}
							}
						}
					}
					else
					{   // no role name defined for field
						switch (this.ToolTipTextSourceProperty)
						{
							case TextRoleTextSource.Inherited:   // means "automatic" in code generation mode (what the root item gets as default)
								break;
							case TextRoleTextSource.Name:
							case TextRoleTextSource.FieldName:
								this.ToolTipDefinition = new RichText(fd.Name);
								break;
							case TextRoleTextSource.SpecifiedKey:
							case TextRoleTextSource.LabelOrTip:
								this.ToolTipSystemText = new SystemText();
								this.ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
								break;
							case TextRoleTextSource.Specified:
							case TextRoleTextSource.QuestionOrTip:
								SetLiteralToolTipDefinition();
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only a response control definition is accepted; the Definition setter ignores every
		/// other kind.
		/// </summary>
		public bool Supports(ObjectDefinitionKind kind)
		{
			return kind == ObjectDefinitionKind.ResponseControlDefinition;
		}

		/// <summary>
		/// Returns a new definition on each call, so callers never share the same instance.
		/// </summary>
		public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
		{
			return new StyleableFontDefinition(false);
		}
 

	}
}
