/*
 * Presents the texts tied to a route field: the main text, the screen-reader text and the tooltip.
 * The Definition setter fills these from a field definition's role texts, and falls back to the
 * field name, an answer-info system text or a literal. The DataObject setter later fills only what
 * is still empty from the live field, and shows values through the static GetValueDisplayString
 * helpers. The Extract methods follow the same lookup to report whether a text can be fixed from
 * the definition alone.
 */
#region

using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

#endregion

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Control for displaying texts that are associated with a field in the route.
	/// </summary>
	public class FieldText : RouteItemText, IBindToActiveDataObject, IHasCultureInfo, IHasFieldReference, IBindToObjectDefinition
	{
		#region Constructors

		public FieldText()
		{
			// The default is false, and ShouldSerializeBindsToActiveField writes the attribute
			// only when it is true, so false is what a missing attribute means.
			BindsToActiveField = false;
		}
		
		#endregion Constructors
		
		#region Properties

		/// <summary>
		/// Passed to the answer-info system-text lookup in the Definition setter and in
		/// ExtractConstantDefinedText. It is kept out of XML, so it has to be set again after
		/// loading.
		/// </summary>
		[XmlIgnore]
		public CultureInfo CultureInfo
		{
			get;
			set;
		}

		#endregion Properties

		#region Protected methods

		protected override void InitProperties()
		{
			base.InitProperties();

			// The default Text matches ShouldSerializeTextSourceProperty, which leaves the
			// attribute out for Text.
			AddProperty(TextSourceName, new Types.Property<Types.FieldTextSource>(Types.FieldTextSource.Text) { IsStyleable = false, IsConditionalValueAllowed = false });

			// An empty string is allowed and is the default, meaning no explicit field reference
			// is set.
			AddProperty(FieldReferenceName, new Types.Property<string>(string.Empty) { IsStyleable = false, IsParameterizable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = Types.PropertyEditor.Text });

			// Both role names start as an explicit "Question". The ShouldSerialize overrides below
			// leave out that value, so it counts as the default on reload.
			ScreenReaderRoleName.SetTypedExplicit("Question");

			ToolTipRoleName.SetTypedExplicit("Question");
		}

		#endregion Protected methods

		#region Overriden properties

		public override ControlKind Kind
		{
			get
			{
				return ControlKind.FieldText;
			}
		}

		#endregion Overriden properties

		#region Overriden methods

		/// <summary>
		/// Returns true if the RoleName property is read-only, False otherwise.
		/// </summary>
		public override bool IsRoleNameReadOnly()
		{
			// Only the Text and RoleName sources look a role text up by RoleName, in the
			// Definition setter and in ExtractConstantDefinedText, so every other source locks it.
			return TextSource.TypedValue != FieldTextSource.RoleName && TextSource.TypedValue != FieldTextSource.Text;
		}

		/// <summary>
		/// Returns true if the SelectedRoleName property is read-only, False otherwise.
		/// </summary>
		public override bool IsSelectedNameReadOnly()
		{
			// Editable only for SelectedText and Text, the two sources that fall back to the field
			// name through GetName.
			return TextSource.TypedValue != Types.FieldTextSource.SelectedText && TextSource.TypedValue != Types.FieldTextSource.Text;
		}

		#endregion

		#region TextSource

		[Description("A value that indicates what property of the bound element should be the source of the text to display")]
		public Types.Property<Types.FieldTextSource> TextSource
		{
			get
			{
				// The cast uses "as", so a stored property of another type gives null.
				return GetProperty(TextSourceName, true) as Types.Property<Types.FieldTextSource>;
			}
		}

		[XmlAttribute(AttributeName = TextSourceName)]
		public FieldTextSource TextSourceProperty
		{
			get
			{
				return this.TextSource.TypedValue;
			}
			set
			{
				this.TextSource.SetTypedExplicit(value);
			}
		}

		public virtual bool ShouldSerializeTextSourceProperty()
		{
			// Text is the default from InitProperties, so it is not written.
			return TextSource.TypedValue != Types.FieldTextSource.Text;
		}

		#endregion

		#region FieldReference

		[Description("Set this property to bind the control to a field other than the current field")]
		public Types.Property<string> FieldReference
		{
			get
			{
				return GetProperty(FieldReferenceName, true) as Types.Property<string>;
			}
		}

		[XmlAttribute(AttributeName = FieldReferenceName)]
		public string FieldReferenceProperty
		{
			get
			{
				return this.FieldReference.TypedValue;
			}
			set
			{
				this.FieldReference.SetTypedExplicit(value);
			}
		}

		public bool ShouldSerializeFieldReferenceProperty()
		{
			// Null, empty or "Field" (compared case-insensitively) are all treated as no reference
			// and are not written.
			return !string.IsNullOrEmpty(GetFieldReference()) && !StringComparer.OrdinalIgnoreCase.Equals(GetFieldReference(), "Field");
		}

		internal const string FieldReferenceName = "FieldReference";

		public string GetFieldReference()
		{
			return this.FieldReference.TypedValue;
		}

		#endregion

		#region Screenreader

		public override bool ShouldSerializeScreenReaderRoleNameProperty()
		{
			// Written only when editable and the value is not the explicit default. For example,
			// an explicit "question" is not written, because the comparison ignores case.
			return !IsScreenReaderRoleNameReadOnly() && (!ScreenReaderRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ScreenReaderRoleNameProperty, "Question"));
		}

		#endregion

		#region Tooltip

		public override bool ShouldSerializeToolTipRoleNameProperty()
		{
			// Same rule as the screen-reader role name, with "Question" as the tooltip default.
			return !IsToolTipRoleNameReadOnly() && (!ToolTipRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ToolTipRoleNameProperty, "Question"));
		}

		#endregion

		#region Overridden properties

		public override DataKind DataKind
		{
			get
			{
				return DataKind.Field;
			}
		}

		#endregion Overridden properties

		#region Overridden methods

		public override bool Supports(ObjectDefinitionKind kind)
		{
			// Only field definitions can be bound, so the Definition setter ignores definitions of
			// any other kind.
			return kind == ObjectDefinitionKind.Field;
		}

		public override ObjectDefinition Definition
		{
			set
			{
				// A null definition clears only the main text. The screen-reader and tooltip
				// values are left as they were.
				if (value == null)
				{
					this.Text.TypedValue.Text = string.Empty;
					return;
				}
				else if (this.Supports(value.Kind))
				{
					var def = value as RouteItemDefinition;

					// A supported definition that is not a RouteItemDefinition changes nothing.
					if (def != null)
					{
						this.Reference = new FieldReference { FieldName = (value as FieldDefinition).Name };

						/* get TEXT from definition */

						int i = -1;

						// The index stays -1 unless the source is Text or RoleName and the
						// definition has a role text under GetRoleName(). That -1 is what lets the
						// fallback switch run.
						switch (TextSourceProperty)
						{
							case FieldTextSource.Text:
							case FieldTextSource.RoleName:
								if ((i = def.RoleTexts.IndexOf(GetRoleName())) >= 0)
								{
									SetDefinedText(def.RoleTexts[i]);
								}
								break;
						}

						if (i < 0)
						{
							// Fallback when no role text was used. For example, with source Text
							// and role "Question" missing from RoleTexts, the field name is shown.
							// AnswerInfoLabel uses the system text for the field's value type and
							// leaves the text unchanged if none is found. Every other source
							// clears the text to null.
							switch (TextSourceProperty)
							{
								case FieldTextSource.Text:
								case FieldTextSource.SelectedText:
									Text.TypedValue.Text = GetName(def);
									break;

								case FieldTextSource.AnswerInfoLabel:
									SystemText systemText = SystemTexts.GetAnswerInfoSystemText((def as FieldDefinition).ValueType, CultureInfo);
									if (systemText != null)
									{
										Text.TypedValue.SetSystemText(systemText);
									}
									break;

								default:
									Text.TypedValue.Text = null;
									break;
							}
						}

						/* get SCREENREADER from definition */

						ScreenReaderTextDefinition = null;

						i = -1;

						// The screen-reader value is cleared first. It is then looked up by role
						// name only for RoleText, RoleName, SelectedAnswerInfoLabel and
						// SelectedLiteral.
						switch (ScreenReaderTextSource.TypedValue)
						{
							case TextRoleTextSource.RoleText:
							case TextRoleTextSource.RoleName:
							case TextRoleTextSource.SelectedAnswerInfoLabel:
							case TextRoleTextSource.SelectedLiteral:
								i = def.RoleTexts.IndexOf(ScreenReaderRoleName.TypedValue);
								break;

							default:
								// Do nothing
								break;
						}

						if (i >= 0)
						{
							RoleTextDefinition rt = def.RoleTexts[i];
							// A role text is copied only when it is exactly one constant element.
							// A role text that is found but has more elements leaves the value
							// null, and the else branch is skipped, so the DataObject setter fills
							// it later.
							if (rt != null && rt.Elements.Count == 1)
							{
								var element = rt.Elements[0] as ConstantTextDefinition;
								if (element != null)
								{
									this.ScreenReaderTextDefinition = element.Text;
								}
							}
						}
						else
						{
							// No role text was found. Custom and RoleName leave it null. The
							// answer-info sources only prepare a SystemText keyed by
							// ScreenReaderTextKey, and its text is read when DataObject is
							// assigned.
							switch (this.ScreenReaderTextSourceProperty)
							{
								case TextRoleTextSource.Custom:
									break;
								case TextRoleTextSource.RoleText:
								case TextRoleTextSource.SelectedText:
									this.ScreenReaderTextDefinition = GetName(def);
									break;
								case TextRoleTextSource.AnswerInfoLabel:
								case TextRoleTextSource.SelectedAnswerInfoLabel:
									this.ScreenReaderSystemText = new SystemText();
									this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
									break;
								case TextRoleTextSource.Literal:
								case TextRoleTextSource.SelectedLiteral:
									// Set the literal, i.e. its value constantly in the control
									SetLiteralScreenReaderTextDefinition();
									break;
							}
						}

						/* get TOOLTIP from definition */
						this.ToolTipDefinition = null;

						i = -1;

						// Same lookup as for the screen reader. The tooltip is wrapped in
						// RichText, and ToolTipKey is the system-text key.
						switch (this.ToolTipTextSource.TypedValue)
						{
							case TextRoleTextSource.RoleText:
							case TextRoleTextSource.RoleName:
							case TextRoleTextSource.SelectedAnswerInfoLabel:
							case TextRoleTextSource.SelectedLiteral:
								i = def.RoleTexts.IndexOf(ToolTipRoleName.TypedValue);
								break;

							default:
								// Do nothing
								break;
						}

						if (i >= 0)
						{
							RoleTextDefinition rt = def.RoleTexts[i];
							if (rt != null && rt.Elements.Count == 1)
							{
								var element = rt.Elements[0] as ConstantTextDefinition;
								if (element != null)
								{
									this.ToolTipDefinition = new RichText(element.Text);
								}
							}
						}
						else
						{
							switch (this.ToolTipTextSourceProperty)
							{
								case TextRoleTextSource.Custom:
									break;
								case TextRoleTextSource.RoleText:
								case TextRoleTextSource.SelectedText:
									this.ToolTipDefinition = new RichText(GetName(def));
									break;
								case TextRoleTextSource.AnswerInfoLabel:
								case TextRoleTextSource.SelectedAnswerInfoLabel:
									this.ToolTipSystemText = new SystemText();
									this.ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
									break;
								case TextRoleTextSource.Literal:
								case TextRoleTextSource.SelectedLiteral:
									// Set the literal, i.e. its value constantly in the control
									SetLiteralToolTipDefinition();
									break;
							}
						}
					}
				}
			}
		}

		#endregion Overridden methods

		#region Public methods

		/// <summary>
		/// Returns true with text when the tooltip can be settled from the definition alone,
		/// following the tooltip part of the Definition setter. Custom and RoleName give true with
		/// null text. The answer-info sources depend on an existing ToolTipSystemText and give
		/// false without one.
		/// </summary>
		public bool ExtractConstantDefinedToolTip(FieldDefinition fieldDef, out string text)
		{
			int i = -1;

			switch (ToolTipTextSourceProperty)
			{
				case TextRoleTextSource.RoleText:
				case TextRoleTextSource.RoleName:
				case TextRoleTextSource.SelectedAnswerInfoLabel:
				case TextRoleTextSource.SelectedLiteral:
					i = fieldDef.RoleTexts.IndexOf(GetToolTipRoleName());
					break;

				default:
					// Do nothing
					break;
			}

			if (i >= 0)
			{
				// The role text decides on its own, through HasConstantDefinedText, whether its
				// content is constant.
				return BindableTextControl.HasConstantDefinedText(fieldDef.RoleTexts[i], out text);
			}

			switch (ToolTipTextSourceProperty)
			{
				case TextRoleTextSource.RoleText:
				case TextRoleTextSource.SelectedText:
					text = GetName(fieldDef);
					return true;

				case TextRoleTextSource.AnswerInfoLabel:
				case TextRoleTextSource.SelectedAnswerInfoLabel:
					if (ToolTipSystemText != null)
					{
						text = ToolTipSystemText.Text;
						return true;
					}
					break;

				case TextRoleTextSource.Literal:
				case TextRoleTextSource.SelectedLiteral:
					text = ToolTipText.TypedValue.Text;
					return true;

				case TextRoleTextSource.Custom:
				case TextRoleTextSource.RoleName:
					text = null;
					return true;
			}

			// Reached by any source the switch does not handle, and by answer-info sources without
			// a system text.
			text = null;

			return false;
		}
		
		/// <summary>
		/// Follows the text part of the Definition setter. Differences: RoleName with no role text
		/// gives an empty string instead of null, and Value gives false because it depends on the
		/// data.
		/// </summary>
		public bool ExtractConstantDefinedText(FieldDefinition fieldDef, out string text)
		{
			int i = -1;

			FieldTextSource textSourceProperty = TextSourceProperty;
			if (textSourceProperty == FieldTextSource.Text || textSourceProperty == FieldTextSource.RoleName)
			{
				i = fieldDef.RoleTexts.IndexOf(GetRoleName());
			}

			if (i >= 0)
			{
				return BindableTextControl.HasConstantDefinedText(fieldDef.RoleTexts[i], out text);
			}

			textSourceProperty = TextSourceProperty;
			switch (textSourceProperty)
			{
				case FieldTextSource.Text:
				case FieldTextSource.SelectedText:
					text = GetName(fieldDef);
					return true;

				case FieldTextSource.AnswerInfoLabel:
					SystemText systemText = SystemTexts.GetAnswerInfoSystemText(fieldDef.ValueType, CultureInfo);
					if (systemText != null)
					{
						// Here the system text is turned into a string with ToString(), whereas
						// the Definition setter stores the SystemText object itself.
						text = systemText.ToString();
						return true;
					}
					break;

				case FieldTextSource.RoleName:
					text = string.Empty;
					return true;
			}

			text = null;

			return false;
		}

		public override IDataObject DataObject
		{
			set
			{
				// Only data objects of the Field kind bind. A null object or one of another kind
				// collapses the control instead.
				if (value != null && value.Kind == this.DataKind)
				{
					_dataObject = value;
					Field field = value as Field;

					#region TEXT

					// Text already set, for example by the Definition setter, is kept. Only an
					// empty control is filled from the live field.
					if (Text.TypedValue.HasNoText)
					{
						string text = null;

						// Sources not listed here, such as AnswerInfoLabel, leave text null at
						// this point.
						switch (this.TextSourceProperty)
						{
							case FieldTextSource.Text:
							case FieldTextSource.RoleName:
								text = field.GetRoleText(RoleName.TypedValue);
								break;
							case FieldTextSource.SelectedText:
								text = GetName(field);
								break;
							case FieldTextSource.Value:
								text = FieldText.GetValueDisplayString(field as DataField);
								break;
						}
						// The name fallback applies only to source Text, and only when the role
						// name is empty or missing from the field. If the role exists but its text
						// is empty, the control stays empty, and the RoleName source never falls
						// back.
						if (String.IsNullOrEmpty(text))
						{
							/* If the text is bound via the role name and the field has no text for that role,
							 * default to showing the name of the field */
							if (this.TextSourceProperty == FieldTextSource.Text &&
							    (string.IsNullOrEmpty(this.RoleName.TypedValue) ||
							     !field.RoleTexts.ContainsKey(this.RoleName.TypedValue)))
							{
								text = GetName(field);
							}
						}

						Text.TypedValue.Text = text;
					}

					#endregion TEXT

					#region ScreenReader

					// Filled only if the Definition setter left it null. A prepared system text
					// comes first. Custom stays null. A bindable source with an existing role text
					// uses that role text. Anything else uses GetScreenReaderText().
					if (this.ScreenReaderTextDefinition == null)
					{
						if (this.ScreenReaderSystemText != null)
						{
							this.ScreenReaderTextDefinition = this.ScreenReaderSystemText.Text;
						}
						else if (this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.Custom)
						{
							if (this.IsBindable(this.ScreenReaderTextSource.TypedValue) && field.RoleTextExists(this.ScreenReaderRoleName.TypedValue))
							{
								this.ScreenReaderTextDefinition = field.GetRoleText(this.ScreenReaderRoleName.TypedValue);
							}
							else
							{
								this.ScreenReaderTextDefinition = GetScreenReaderText();
							}
						}
					}

					#endregion ScreenReader

					#region ToolTip

					// Same order as the screen reader, except the last fallback is the control's
					// own ToolTipText value.
					if (this.ToolTipDefinition == null)
					{
						if (this.ToolTipSystemText != null)
						{
							this.ToolTipDefinition = new RichText(this.ToolTipSystemText.Text);
						}
						else if (this.ToolTipTextSource.TypedValue != TextRoleTextSource.Custom)
						{
							if (this.IsBindable(this.ToolTipTextSource.TypedValue) && field.RoleTextExists(this.ToolTipRoleName.TypedValue))
							{
								this.ToolTipDefinition = new RichText(field.GetRoleText(this.ToolTipRoleName.TypedValue));
							}
							else
							{
								this.ToolTipDefinition = this.ToolTipText.TypedValue;
							}
						}
					}	

					#endregion ToolTip
				}
				else
				{
					Visibility.SetTypedExplicit(Types.Visibility.Collapsed);
				}
			}
		}

		/// <summary>
		/// Null fields and empty answers give an empty string, and so does any status not listed.
		/// Special answers show their special-answer string. Responses from category fields are
		/// formatted through their categories.
		/// </summary>
		internal static string GetValueDisplayString(DataField field)
		{
			if (field != null)
			{
				switch (field.DataValue.AnswerStatus)
				{
					case AnswerStatus.Empty:
						break;
					case AnswerStatus.Response:
						CategoryField categoryField = field as CategoryField;
						if (categoryField != null)
						{
							return GetValueDisplayString(categoryField);
						}

						return GetValueDisplayString(field.DataValue, field.ValueType);
					case AnswerStatus.SpecialAnswer:
						return field.DataValue.SpecialAnswer;
				}
			}

			return String.Empty;
		}

		/// <summary>
		/// Sets are joined with '-'. For example, codes {1, 3} with category texts "Red" and "Blue"
		/// give "Red-Blue", and an empty set gives "". Data types other than enumeration and set
		/// give "".
		/// </summary>
		internal static string GetValueDisplayString(CategoryField field)
		{
			switch (field.DataValue.DataType)
			{
				case DataType.Enumeration:
					return GetValueDisplayString((field.DataValue as IDataValue<int>).Value, field.Categories);
				case DataType.Set:
					StringBuilder builder = new StringBuilder();
					bool isFirstRow = true;
					foreach (int i in ((field.DataValue as IDataValue<int[]>).Value))
					{
						if (!isFirstRow)
							builder.Append('-');
						builder.Append(GetValueDisplayString(i, field.Categories));
						isFirstRow = false;
					}
					return builder.ToString();
				default:
					return String.Empty;
			}
		}

		private static string GetValueDisplayString(int code, CategoryCollection categories)
		{
			return categories.GetText(code);
		}

		/// <summary>
		/// Dates, times and numbers use the standard DateTime and decimal formatting, which depends
		/// on the current culture. Integer and Real are both read as decimal. Data types not listed
		/// give "".
		/// </summary>
		internal static string GetValueDisplayString(IDataValue value, Meta.ValueTypes.ValueType valueType)
		{
			if (value != null)
			{
				switch (value.DataType)
				{
					case DataType.Text:
					case DataType.String:
						return (value as IDataValue<string>).Value;
					case DataType.Date:
						return (value as IDataValue<DateTime>).Value.ToShortDateString();
					case DataType.Enumeration:
						return GetEnumDisplayString((value as IDataValue<int>).Value, valueType as EnumerationType);
					case DataType.Integer:
					case DataType.Real:
						return (value as IDataValue<decimal>).Value.ToString();
					case DataType.Set:
						int[] result = (value as IDataValue<int[]>).Value;
						StringBuilder builder = new StringBuilder();
						SetType setType = valueType as SetType;
						// When valueType is not a SetType, no member type is known, so each code
						// is printed as a number. For example, {1, 3} gives "1-3".
						EnumerationType type = (setType != null ? setType.MemberType : null);
						bool isFirstRow = true;
						foreach (int i in result)
						{
							if (!isFirstRow)
								builder.Append('-');
							builder.Append(GetEnumDisplayString(i, type));
							isFirstRow = false;
						}
						return builder.ToString();
					case DataType.Time:
						return (value as IDataValue<DateTime>).Value.ToShortTimeString();
				}
			}

			return String.Empty;
		}

		internal static string GetEnumDisplayString(int code, EnumerationType enumType)
		{
			// Without an enumeration type the raw code is shown, so 3 gives "3".
			if (enumType != null)
			{
				return enumType.ValueToText(code);
			}

			return code.ToString();
		}

		#endregion Public methods

		#region BindsToActiveField

		[XmlAttribute(AttributeName="BindsToActiveField")]
		public bool BindsToActiveField
		{
			get
			{
				return _bindsToActiveField;
			}
			set
			{
				_bindsToActiveField = value;
			}
		}
		private bool _bindsToActiveField;

		public bool ShouldSerializeBindsToActiveField()
		{
			return BindsToActiveField;
		}

		#endregion
		/// <summary>
		/// Also used as the XML attribute name of TextSourceProperty.
		/// </summary>
		public const string TextSourceName = "TextSource";

		public override string GetRoleTextFontName(string propertyName)
		{
			// For the Text property, a locked role name (any source other than Text or RoleName)
			// returns null instead of the base font name.
			if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase) && IsRoleNameReadOnly())
				return null;
			return base.GetRoleTextFontName(propertyName);
		}

		/// <summary>
		/// Returns the default StyleableFont settings for a control.
		/// </summary>
		public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
		{
			// Creates a new definition on each call.
			return new StyleableFontDefinition(false);
		}
	}
}
