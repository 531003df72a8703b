using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
	public class CategoryCheckBox : CategoryControl
	{
		private List<SystemText> _systemTexts = null;

		public CategoryCheckBox()
			: base()
		{
			_systemTexts = new List<SystemText>();
		}

		/// <overloads>
		/// <summary>Initializes the properties of this control.
		/// </summary>
		/// </overloads>
		/// <summary>See <see cref="CategoryControl.InitProperties ()"/> for more information.
		/// </summary>
		protected override void InitProperties()
		{
			// Base defaults are set first so the role names below override them.
			base.InitProperties();

			// Screen reader and tooltip role name defaults for this control kind
			ScreenReaderRoleName.SetTypedExplicit("Category");
			ToolTipRoleName.SetTypedExplicit("Category");
		}

		/// <summary>See <see cref="Control.CreateProperty ()"/> for more information.
		/// </summary>
		protected override Property CreateProperty(string name)
		{
			// The background property is still created but hidden from the property grid for this
			// control.
			var result = base.CreateProperty(name);

			if (name == BackgroundName)
			{
				result.ShowInPropertyGrid = false;
			}

			return result;
		}

		/// <summary>Gets an enumeration value
		/// that uniquely identifies this concrete control type.</summary>
		public override ControlKind Kind
		{
			get { return ControlKind.CategoryCheckBox; }
		}

		/// <summary>Gets whether the design tool is allowed to serialize this
		/// control's <see cref="ScreenReaderRoleNameProperty"/> value.</summary>
		/// <returns><c>true</c> if the value property is not read-only and its
		/// value is different from the default value ("Category");
		/// otherwise <c>false</c>.</returns>
		public override bool ShouldSerializeScreenReaderRoleNameProperty()
		{
			// Serialize when the role name is not read-only and either is not explicit or differs
			// from "Category" ignoring case, so "CATEGORY" also counts as the default.
			return
				!IsScreenReaderRoleNameReadOnly() &&
				(!ScreenReaderRoleName.UseExplicit ||
				!System.StringComparer.OrdinalIgnoreCase.Equals(ScreenReaderRoleNameProperty, "Category"));
		}

		/// <summary>Gets whether the design tool is allowed to serialize this
		/// control's <see cref="ToolTipRoleNameProperty"/> value.</summary>
		/// <returns><c>true</c> if the value property is not read-only and its
		/// value is different from the default value ("Category");
		/// otherwise <c>false</c>.</returns>
		public override bool ShouldSerializeToolTipRoleNameProperty()
		{
			// Same rule as the screen reader role name: an explicit "Category" in any casing is
			// not written.
			return
				!IsToolTipRoleNameReadOnly() &&
				(!ToolTipRoleName.UseExplicit ||
				!System.StringComparer.OrdinalIgnoreCase.Equals(ToolTipRoleNameProperty, "Category"));
		}

		/// <summary>Sets the <see cref="ObjectDefinition"/> for this control.
		/// </summary>
		/// <value>The <see cref="ObjectDefinition"/> to set this control's
		/// <see cref="ObjectDefinition"/> to.</value>
		/// <seealso cref="BlaiseControl.Definition"/>
		public override Layout.RenderInformation.ObjectDefinitions.ObjectDefinition Definition
		{
			set
			{
				// Definitions of a kind this control does not support, and null, are ignored, so
				// the previous definition and texts stay in place.
				if (value != null && Supports(value.Kind))
				{
					base.Definition = value;
					ICategoryDefinition category = value as ICategoryDefinition;
					// The cast is not checked: a supported kind is expected to always be an
					// ICategoryDefinition, otherwise this line throws.
					IHasValueType parent = category.GetParent();

					// System texts are added only while the list is still empty, so setting the
					// definition again does not add a second cardinality text.
					if (parent != null && parent.ValueType != null && _systemTexts.Count == 0)
					{
						InitSystemTexts(parent.ValueType);
					}

					// The screen reader text is cleared first so a text from an earlier definition
					// never survives when no role text or source applies.
					ScreenReaderTextDefinition = null;
					int index = -1;

					// ScreenReaderRolename
					switch (ScreenReaderTextSource.TypedValue)
					{
						case TextRoleTextSource.DDE:
						case TextRoleTextSource.Literal:
						case TextRoleTextSource.TranslationModelLiteral:
						case TextRoleTextSource.Expression:
							index = category.RoleTexts.IndexOf(ScreenReaderRoleName.TypedValue);
							break;
					}

					if (index >= 0)
					{
						BaseTextDefinition roleTextDefinition = category.RoleTexts[index];

						// A role text is only used directly when it consists of exactly one
						// constant element; anything else leaves the definition null for the data
						// object setter to fill.
						if (roleTextDefinition != null && roleTextDefinition.Elements.Count == 1)
						{
							ConstantTextDefinition constantTextDefinition = roleTextDefinition.Elements[0] as ConstantTextDefinition;

							if (constantTextDefinition != null)
							{
								ScreenReaderTextDefinition = constantTextDefinition.Text;
							}
						}
					}
					else
					{
						// Reached when no role text matched, including when a role text source
						// named a role the category does not have.
						switch (ScreenReaderTextSourceProperty)
						{
							case TextRoleTextSource.Default:
								break;
							case TextRoleTextSource.DDE:
							case TextRoleTextSource.DDELiteral:
								ScreenReaderTextDefinition = category.Name;
									
								break;
							case TextRoleTextSource.TranslationModel:
							case TextRoleTextSource.TranslationModelLiteral:
								// Only the key is set here; the text itself is read later in the
								// DataObject setter.
								ScreenReaderSystemText = new SystemText();
									
								ScreenReaderSystemText.Key = ScreenReaderTextKey.TypedValue;
								break;
							case TextRoleTextSource.None:
							case TextRoleTextSource.Expression:
								SetLiteralScreenReaderTextDefinition();
								break;
						}
					}

					// Same resolution as for the screen reader text, but the tooltip is wrapped in
					// RichText.
					ToolTipDefinition = null;
					index = -1;

					switch (ToolTipTextSource.TypedValue)
					{
						case TextRoleTextSource.DDE:
						case TextRoleTextSource.Literal:
						case TextRoleTextSource.TranslationModelLiteral:
						case TextRoleTextSource.Expression:
							index = category.RoleTexts.IndexOf(ToolTipRoleName.TypedValue);
							break;
					}

					if (index >= 0)
					{
						BaseTextDefinition roleTextDefinition = category.RoleTexts[index];

						if (roleTextDefinition != null && roleTextDefinition.Elements.Count == 1)
						{
							ConstantTextDefinition constantTextDefinition = roleTextDefinition.Elements[0] as ConstantTextDefinition;

							if (constantTextDefinition != null)
							{
								ToolTipDefinition = new RichText(constantTextDefinition.Text);
							}
						}
					}
					else
					{
						switch (ToolTipTextSourceProperty)
						{
							// Unlike the screen reader text, a Literal source without a matching
							// role text leaves the tooltip empty.
							case TextRoleTextSource.Default:
							case TextRoleTextSource.Literal:
								break;
							case TextRoleTextSource.DDE:
							case TextRoleTextSource.DDELiteral:
								ToolTipDefinition = new RichText(category.Name);
								break;
							case TextRoleTextSource.TranslationModel:
							case TextRoleTextSource.TranslationModelLiteral:		
								ToolTipSystemText = new SystemText();
								ToolTipSystemText.Key = ToolTipKey.TypedValue;
								break;
							case TextRoleTextSource.None:
							case TextRoleTextSource.Expression:
								SetLiteralToolTipDefinition();
								break;
						}
					}
				}
			}
		}

		///  <overloads>
		/// <summary>Sets the <see cref="DataObject"/> for this control.
		/// </summary>
		/// </overloads>
		/// <summary>Gets or sets the <see cref="DataObject"/> for this control.</summary>
		/// <value>The <see cref="DataObject"/> for this control.</value>
		public override IDataObject DataObject
		{
			set
			{
				base.DataObject = value;

				// Texts are completed only when the definition left them null, so a constant role
				// text found there takes precedence over system texts and expressions.
				if (value != null && value.Kind == DataKind)
				{
					if (ScreenReaderTextDefinition == null)
					{
						if (ScreenReaderSystemText != null)
						{
							ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
						}
						else if (ScreenReaderTextSource.TypedValue != TextRoleTextSource.Default)
						{
							// Role texts are read from the category at runtime only for bindable
							// sources and existing role names; all other cases use the screen
							// reader text or expression.
							if (IsBindable(ScreenReaderTextSource.TypedValue) &&
								Category.RoleTextExists(ScreenReaderRoleName.TypedValue))
							{
								ScreenReaderTextDefinition = Category.GetRoleText(ScreenReaderRoleName.TypedValue);
							}
							else
							{
								ScreenReaderTextDefinition = GetScreenReaderText();
							}
						}
					}

					if (ToolTipDefinition == null)
					{
						if (ToolTipSystemText != null)
						{
							ToolTipDefinition = new RichText(ToolTipSystemText.Text);
						}
						else if (ToolTipTextSource.TypedValue != TextRoleTextSource.Default)
						{
							if (IsBindable(ToolTipTextSource.TypedValue) &&
								Category.RoleTextExists(ToolTipRoleName.TypedValue))
							{
								ToolTipDefinition = new RichText(Category.GetRoleText(ToolTipRoleName.TypedValue));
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

		[XmlArrayItem(typeof(SystemText))]
		public List<SystemText> SystemTexts
		{
			get { return (_systemTexts); }
		}

		/// <summary>
		/// Written only when at least one system text has a non-empty Text; keys alone are not
		/// worth serializing.
		/// </summary>
		public bool ShouldSerializeSystemTexts()
		{
			bool result = false;

			foreach (SystemText systemText in SystemTexts)
			{
				result = result || !string.IsNullOrEmpty(systemText.Text);
			}
			return result;
		}

		protected void AddSystemText(string key)
		{
			SystemText txtSystemText = new SystemText();
			txtSystemText.Key = key;
			_systemTexts.Add(txtSystemText);
		}

		internal void InitSystemTexts(ValueType valuetype)
		{
			// Only set types with a cardinality get a system text; all other value types add
			// nothing.
			if (valuetype is ISetType)
			{
				ISetType setTypeDefinition = (ISetType)valuetype;

				if (setTypeDefinition.Cardinality != null)
				{
					SystemText txtSystemText = new SystemText();
					txtSystemText.Key = "txtAnswerSetCardinalInfo";
					// The cardinality is stored as the text parameter for the key.
					txtSystemText.ParametersAsString = setTypeDefinition.Cardinality.ToString();

					_systemTexts.Add(txtSystemText);
				}
			}
		}

		/// <overloads>
		/// <summary>Gets the (predefined) <see cref="SystemText"/> strings of
		/// this control.</summary>
		/// </overloads>
		/// <summary>See <see cref="CategoryControl.AddSystemtexts ()"/> for
		/// more information.</summary>
		/// <param name="texts">
		/// The <see cref="ISystemText"/> collection to add to.</param>
		public override void AddSystemtexts(IList<ISystemText> texts)
		{
			// Base texts come first, then this control's own texts in the order they were added.
			base.AddSystemtexts(texts);
			
			foreach (SystemText systemText in _systemTexts)
			{
				texts.Add(systemText);
			}
		}

		public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
		{
			return new StyleableFontDefinition(false);
		}
	}
}
