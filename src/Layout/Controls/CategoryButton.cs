namespace PritaNor.Blaise.Layout.Controls
{
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Shared;
	using Types;
	using RenderInformation;
	using RenderInformation.ObjectDefinitions;
	using RenderInformation.TextDefinitions;
	using PritaNor.Blaise.Shared.Collections;
	using TextMarkup;

	/// <summary>
	/// A button for a category
	/// </summary>
	public class CategoryButton : CategoryControl,
		IHasText,
		IHasFont
	{
		internal const string FontNameName = "FontName";
		internal const string HorizontalTextAlignmentName = "HorizontalTextAlignment";
		internal const string VerticalTextAlignmentName = "VerticalTextAlignment";
		internal const string TextMarginName = "TextMargin";
		internal const string BorderWidthName = "BorderWidth";
		internal const string BorderColorName = "BorderColor";
		internal const string CornerRadiusName = "CornerRadius";
		internal const string TextSourceName = "TextSource";
		internal const string TextName = "Text";
		internal const string RoleNameName = "RoleName";

		private StyleableFontDefinition _fontDefinition;

		protected override void InitProperties()
		{
			base.InitProperties();

			AddProperty(HorizontalTextAlignmentName, new Property<HorizontalAlignment>(Types.HorizontalAlignment.Center));
			AddProperty(VerticalTextAlignmentName, new Property<VerticalAlignment>(Types.VerticalAlignment.Center));
			AddProperty(TextMarginName, new Property<Thickness>());
			AddProperty(BorderWidthName, new Property<Thickness>(new Thickness(1)));
			AddProperty(BorderColorName, new Property<Color>(Colors.Black));
			AddProperty(CornerRadiusName, new Property<CornerRadius>());
			AddProperty(FontNameName, new FontNameProperty());
			AddProperty(TextName, new RichTextProperty());
			AddProperty(TextSourceName, new Property<CategoryTextSource>(CategoryTextSource.FromRoleTextOrText) { IsStyleable = false, IsConditionalValueAllowed = false});
			AddProperty(RoleNameName, new Property<string>("Category") { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.RoleName });

			Text.ShowInPropertyGrid = false;
			ScreenReaderRoleName.SetTypedExplicit("Category");
			ToolTipRoleName.SetTypedExplicit("Category");
		}

		/// <summary>
		/// The kind of control
		/// </summary>
		public override ControlKind Kind
		{
			get { return ControlKind.CategoryButton; }
		}

		/// <summary>
		/// Specifies the name of the font family for this <see cref="CategoryButton"/>
		/// </summary>
		[Description("A FontName refers to a user defined Font Definition. When cleared, system defaults will be used")]
		public FontNameProperty FontName
		{
			get { return GetProperty(FontNameName) as FontNameProperty; }
		}

		/// <summary>
		/// Specifies the name of the font family for <see cref="CategoryButton"/>
		/// </summary>
		[XmlAttribute(AttributeName = FontNameName)]
		public string FontNameProperty
		{
			get { return FontName.ToString(); }
			set { FontName.SetValue(value); }
		}

		public virtual bool ShouldSerializeFontNameProperty()
		{
			return FontName.UseConditionalValue || !string.IsNullOrEmpty(FontNameProperty);
		}


		/// <summary>
		/// Gets the FontName value of this <see cref="CategoryButton"/>
		/// </summary>
		public string GetFontName()
		{
			return FontName.TypedValue;
		}

		/// <summary>
		/// Specifies a font definition for this <see cref="CategoryButton" />
		/// </summary>
		[XmlElement]
		public StyleableFontDefinition FontDefinition
		{
			get { return _fontDefinition; }
			set { _fontDefinition = value; }
		}

		/// <summary>
		/// Get/set the horizontal alignment used for rendering the caption text within the button.
		/// </summary>
		[Description("The horizontal alignment used for rendering the caption text within the category button")]
		public Property<HorizontalAlignment> HorizontalTextAlignment
		{
			get { return GetProperty(HorizontalTextAlignmentName) as Property<HorizontalAlignment>; }
		}

		/// <summary>
		/// Specifies the horizontal alignment used for rendering the caption text within <see cref="CategoryButton" />.
		/// </summary>
		[XmlAttribute(AttributeName = HorizontalTextAlignmentName)]
		public string HorizontalTextAlignmentProperty
		{
			get { return (GetProperty(HorizontalTextAlignmentName) as Property<HorizontalAlignment>).ToString(); }
			set { (GetProperty(HorizontalTextAlignmentName) as Property<HorizontalAlignment>).SetValue(value); }
		}

		public virtual bool ShouldSerializeHorizontalTextAlignmentProperty()
		{
			return !HorizontalTextAlignment.HasDefaultValue;
		}


		/// <summary>
		/// Gets the value of the <see cref="HorizontalTextAlignment"/> property of the <see cref="CategoryButton" />
		/// </summary>
		public HorizontalAlignment GetHorizontalTextAlignment()
		{
			return (HorizontalAlignment)(GetProperty(HorizontalTextAlignmentName) as Property<HorizontalAlignment>).Value;
		}

		/// <summary>
		/// Get/set the vertical alignment used for rendering the caption text within the <see cref="CategoryButton" />.
		/// </summary>
		[Description("The vertical alignment used for rendering the caption text within the category button")]
		public Property<VerticalAlignment> VerticalTextAlignment
		{
			get { return GetProperty(VerticalTextAlignmentName) as Property<VerticalAlignment>; }
		}

		/// <summary>
		///  Specifies the vertical alignment used for rendering the caption text within the <see cref="CategoryButton" />.
		/// </summary>
		[XmlAttribute(AttributeName = VerticalTextAlignmentName)]
		public string VerticalTextAlignmentProperty
		{
			get { return (GetProperty(VerticalTextAlignmentName) as Property<VerticalAlignment>).ToString(); }
			set { (GetProperty(VerticalTextAlignmentName) as Property<VerticalAlignment>).SetValue(value); }
		}

		public virtual bool ShouldSerializeVerticalTextAlignmentProperty()
		{
			return !VerticalTextAlignment.HasDefaultValue;
		}


		/// <summary>
		/// Gets the value of the <see cref="VerticalTextAlignment"/> property of the <see cref="CategoryButton" />
		/// </summary>
		public VerticalAlignment GetVerticalTextAlignment()
		{
			return (VerticalAlignment)(GetProperty(VerticalTextAlignmentName) as Property<VerticalAlignment>).Value;
		}

		/// <summary>
		/// Get/set the text margin, which defines the empty space around a text in four directions.
		/// </summary>
		[Description("A thickness value that defines the empty space around a text in four directions")]
		[SizeProperty]
		public Property<Thickness> TextMargin
		{
			get { return GetProperty(TextMarginName) as Property<Thickness>; }
		}

		/// <summary>
		/// Get/set the text margin, which defines the empty space around a text in four directions.
		/// </summary>
		[XmlAttribute(AttributeName = TextMarginName)]
		public string TextMarginProperty
		{
			get { return (GetProperty(TextMarginName) as Property<Thickness>).ToString(); }
			set { (GetProperty(TextMarginName) as Property<Thickness>).SetValue(value); }
		}

		public virtual bool ShouldSerializeTextMarginProperty()
		{
			return !TextMargin.HasDefaultValue;
		}


		/// <summary>
		/// Gets the value of the <see cref="TextMargin"/> property of the <see cref="CategoryButton" />
		/// </summary>
		public Thickness GetTextMargin()
		{
			return TextMargin.TypedValue;
		}

		/// <summary>
		/// Specifies the thicknesses of the left, top, right, and bottom borders of the button.
		/// </summary>
		[Description("Specifies the thicknesses of the left, top, right, and bottom borders of the category button")]
		public Property<Thickness> BorderWidth
		{
			get { return GetProperty(BorderWidthName) as Property<Thickness>; }
		}


		/// <summary>
		/// Specifies the thicknesses of the left, top, right, and bottom borders of the <see cref="CategoryButton" />.
		/// </summary>
		[XmlAttribute(AttributeName = BorderWidthName)]
		public string BorderWidthProperty
		{
			get { return (GetProperty(BorderWidthName) as Property<Thickness>).ToString(); }
			set { (GetProperty(BorderWidthName) as Property<Thickness>).SetValue(value); }
		}

		public virtual bool ShouldSerializeBorderWidthProperty()
		{
			return !BorderWidth.HasDefaultValue;
		}


		/// <summary>
		/// Gets the value of the <see cref="BorderWidth"/> property of the <see cref="CategoryButton" />
		/// </summary>
		public Thickness GetBorderWidth()
		{
			return BorderWidth.TypedValue;
		}

		/// <summary>
		/// Specifies the border color of the button.
		/// </summary>
		[Description("The border color of the category button")]
		[DisallowInExpression]
		public Property<Color> BorderColor
		{
			get { return GetProperty(BorderColorName) as Property<Color>; }
		}


		/// <summary>
		/// Specifies the border color of the <see cref="CategoryButton" />.
		/// </summary>
		[XmlAttribute(AttributeName = BorderColorName)]
		public string BorderColorProperty
		{
			get { return (GetProperty(BorderColorName) as Property<Color>).ToString(); }
			set { (GetProperty(BorderColorName) as Property<Color>).SetValue(value); }
		}

		public virtual bool ShouldSerializeBorderColorProperty()
		{
			return !BorderColor.HasDefaultValue;
		}


		/// <summary>
		/// Gets the value of the <see cref="BorderColor"/> property of the <see cref="CategoryButton" />
		/// </summary>
		public Color GetBorderColor()
		{
			return BorderColor.TypedValue;
		}

		/// <summary>
		/// The corner radius property defines how much the corners of the button get rounded
		/// </summary>
		[Description("The degree to which the corners of the category button are rounded")]
		public Property<CornerRadius> CornerRadius
		{
			get { return GetProperty(CornerRadiusName) as Property<CornerRadius>; }
		}

		/// <summary>
		/// The corner radius property defines how much the corners of the button get rounded
		/// </summary>
		[XmlAttribute(AttributeName = CornerRadiusName)]
		public string CornerRadiusProperty
		{
			get { return (GetProperty(CornerRadiusName) as Property<CornerRadius>).ToString(); }
			set { (GetProperty(CornerRadiusName) as Property<CornerRadius>).SetValue(value); }
		}

		public virtual bool ShouldSerializeCornerRadiusProperty()
		{
			return !CornerRadius.HasDefaultValue;
		}


		/// <summary>
		/// Gets the value of the <see cref="CornerRadius"/> property of the <see cref="CategoryButton" />
		/// </summary>
		public CornerRadius GetCornerRadius()
		{
			return CornerRadius.TypedValue;
		}

        /// <summary>
        /// Gets the text presented on this <see cref="CategoryButton" />.
        /// </summary>
        public RichTextProperty Text
        {
            get { return GetProperty(TextName) as RichTextProperty; }
        }

        /// <summary>
        /// Gets the text presented on this <see cref="CategoryButton" />.
        /// </summary>
        [XmlAttribute(AttributeName = TextName)]
        public string TextProperty
        {
            get { return Text.ToString(); }
            set { Text.SetValue(value); }
        }

        public virtual bool ShouldSerializeTextProperty()
        {
            return Text.HasOnlyUnparsedText || Text.UseExpression;
        }

        /// <summary>
        /// Gets the value of the <see cref="Text"/> property of the <see cref="CategoryButton" />
        /// </summary>
        public RichText GetText()
        {
            return Text.TypedValue;
        }

        /// <summary>
        /// Gets or sets the rich text presented on this <see cref="CategoryButton" />.
        /// </summary>
        [XmlElement(ElementName = TextName)]
        public RichText RichTextProperty
        {
            get { return Text.TypedValue; }
            set { Text.TypedValue = value; }
        }

        public virtual bool ShouldSerializeRichTextProperty()
        {
            return !Text.UseConditionalValue && !Text.UseExpression && Text.HasParsedText;
        }

        [XmlElement(ElementName = "ConditionalText")]
        public ConditionalRichText ConditionalTextProperty
        {
            get
            {
                if (Text.UseConditionalValue)
                {
                    return XmlRichText.Create(Text.PropertyValue) as ConditionalRichText;
                }

                return null;
            }

            set { Text.SetXmlRichText(value); }
        }

        public virtual bool ShouldSerializeConditionalTextProperty()
        {
            return Text.UseConditionalValue && Text.HasParsedTextOrExpressionText;
        }

        /// <summary>
        /// Get or set a value that indicates what property of the bound element should be the source of the text for the button caption.
        /// </summary>
        [Description("A value that indicates what property of the bound element should be the source of the text for the button caption")]
		public Property<CategoryTextSource> TextSource
		{
			get { return GetProperty(TextSourceName) as Property<CategoryTextSource>; }
		}

		/// <summary>
		/// Get or set a value that indicates what property of the bound element should be the source of the text for the button caption.
		/// </summary>
		[XmlAttribute(AttributeName = TextSourceName)]
		public CategoryTextSource TextSourceProperty
		{
			get { return TextSource.TypedValue; }
			set { TextSource.SetTypedExplicit(value); }
		}

		public virtual bool ShouldSerializeTextSourceProperty()
		{
			return TextSource.TypedValue != CategoryTextSource.FromRoleTextOrText;
		}


		/// <summary>
		/// Get or set the name of the role that is used to get the text for this button.
		/// </summary>
		[Description("The text role that is used to get the text for this category button")]
		public Property<string> RoleName
		{
			get { return GetProperty(RoleNameName) as Property<string>; }
		}

		/// <summary>
		/// Get or set the name of the role that is used to get the text for this button.
		/// </summary>
		[XmlAttribute(AttributeName = RoleNameName)]
		public string RoleNameProperty
		{
			get { return RoleName.TypedValue; }
			set { RoleName.SetTypedExplicit(value); }
		}

		public virtual bool ShouldSerializeRoleNameProperty()
		{
			return !RoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(RoleNameProperty, "Category");
		}

		/// <summary>
		/// Gets the value of the <see cref="RoleName"/> property of the <see cref="CategoryButton" />
		/// </summary>
		public string GetRoleName()
		{
			return (GetProperty(RoleNameName) as Property<string>).TypedValue;
		}

		public bool IsRoleNameReadOnly()
		{
			return TextSource.TypedValue != CategoryTextSource.FromRoleText &&
					 TextSource.TypedValue != CategoryTextSource.FromRoleTextOrText;
		}

		public override bool ShouldSerializeScreenReaderRoleNameProperty()
		{
			return !IsScreenReaderRoleNameReadOnly() &&
				(!ScreenReaderRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ScreenReaderRoleNameProperty, "Category"));
		}

		public override bool ShouldSerializeToolTipRoleNameProperty()
		{
			return !IsToolTipRoleNameReadOnly() &&
				(!ToolTipRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ToolTipRoleNameProperty, "Category"));
		}

		public bool ShouldSerializeDataKind()
		{
			return false;
		}

		/// <summary>
		/// Set the definition of this object.
		/// </summary>
		public override ObjectDefinition Definition
		{
			set
			{
				if (value != null && Supports(value.Kind))
				{
					ICategoryDefinition categoryDefinition = value as ICategoryDefinition;

					base.Definition = value;

					switch (TextSource.TypedValue)
					{
						case CategoryTextSource.FromCode:
							Text.TypedValue.Text = categoryDefinition.Code.ToString();
							break;

						case CategoryTextSource.FromName:
							Text.TypedValue.Text = categoryDefinition.Name;
							break;

						case CategoryTextSource.Literal:
							break;

						default:

							int roleTextIndex = categoryDefinition.RoleTexts.IndexOf(RoleName.TypedValue);

							if (roleTextIndex >= 0)
							{
								SetDefinedText(categoryDefinition.RoleTexts[roleTextIndex]);
							}
							else if (TextSource.TypedValue == CategoryTextSource.FromRoleTextOrText)
							{
								Text.TypedValue.Text = categoryDefinition.Name;
							}
							else
							{
								Text.TypedValue.Text = null;
							}

							break;
					}

					ScreenReaderTextDefinition = null;

					int screenreaderIndex = -1;

					switch (ScreenReaderTextSource.TypedValue)
					{
						case TextRoleTextSource.FromRoleText:
						case TextRoleTextSource.FromRoleTextOrText:
						case TextRoleTextSource.FromRoleTextOrExpressionText:
						case TextRoleTextSource.FromRoleTextOrSystemText:
							screenreaderIndex = categoryDefinition.RoleTexts.IndexOf(ScreenReaderRoleName.TypedValue);
							break;
					}

					if (screenreaderIndex >= 0)
					{
						BaseTextDefinition textDefinition = categoryDefinition.RoleTexts[screenreaderIndex];

						if (textDefinition != null && textDefinition.Elements.Count == 1)
						{
							ConstantTextDefinition constantTextDefinition = textDefinition.Elements[0] as ConstantTextDefinition;

							if (constantTextDefinition != null)
							{
								ScreenReaderTextDefinition = constantTextDefinition.Text;
							}
						}
					}
					else
					{
						switch (ScreenReaderTextSourceProperty)
						{
							case TextRoleTextSource.FromRoleTextOrText:
							case TextRoleTextSource.FromText:
								ScreenReaderTextDefinition = categoryDefinition.Name;
								break;

							case TextRoleTextSource.FromRoleTextOrSystemText:
							case TextRoleTextSource.FromSystemText:
								ScreenReaderSystemText = new SystemText();
								ScreenReaderSystemText.Key = ScreenReaderTextKey.TypedValue;
								break;

							case TextRoleTextSource.FromRoleTextOrExpressionText:
							case TextRoleTextSource.FromExpressionText:
								SetLiteralScreenReaderTextDefinition();
								break;
						}
					}

					ToolTipDefinition = null;

					int toolTipIndex = -1;

					switch (ToolTipTextSource.TypedValue)
					{
						case TextRoleTextSource.FromRoleText:
						case TextRoleTextSource.FromRoleTextOrText:
						case TextRoleTextSource.FromRoleTextOrExpressionText:
						case TextRoleTextSource.FromRoleTextOrSystemText:
							toolTipIndex = categoryDefinition.RoleTexts.IndexOf(ToolTipRoleName.TypedValue);
							break;
					}

					if (toolTipIndex >= 0)
					{
						BaseTextDefinition textDefinition = categoryDefinition.RoleTexts[toolTipIndex];

						if (textDefinition != null && textDefinition.Elements.Count == 1)
						{
							ConstantTextDefinition constantTextDefinition = textDefinition.Elements[0] as ConstantTextDefinition;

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
							case TextRoleTextSource.FromRoleTextOrText:
							case TextRoleTextSource.FromText:
								ToolTipDefinition = new RichText(categoryDefinition.Name);
								break;

							case TextRoleTextSource.FromRoleTextOrSystemText:
							case TextRoleTextSource.FromSystemText:
								ToolTipSystemText = new SystemText();
								ToolTipSystemText.Key = ToolTipKey.TypedValue;
								break;

							case TextRoleTextSource.FromRoleTextOrExpressionText:
							case TextRoleTextSource.FromExpressionText:
								SetLiteralToolTipDefinition();
								break;
						}
					}
				}
			}
		}

		internal void SetDefinedText(BaseTextDefinition textDefinition)
		{
			Text.TypedValue.Text = string.Empty;

			if (textDefinition != null && textDefinition.Elements.Count == 1)
			{
				ConstantTextDefinition constantTextDefinition = textDefinition.Elements[0] as ConstantTextDefinition;

				if (constantTextDefinition != null)
				{
					Text.TypedValue.Text = constantTextDefinition.Text;
				}
			}
		}

		/// <summary>
		/// Set the data object behind this object.
		/// </summary>
		public override IDataObject DataObject
		{
			set
			{
				base.DataObject = value;

				if (value != null && value.Kind == DataKind)
				{
					BaseCategory category = value as BaseCategory;

					if (Text.TypedValue.HasNoText && TextSourceProperty != CategoryTextSource.Literal && CategoryText.UsesRoleText(TextSource.TypedValue))
					{
						Text.TypedValue.Text = category.GetRoleText(RoleName.TypedValue);
					}

					if (ScreenReaderTextDefinition == null)
					{
						if (ScreenReaderSystemText != null)
						{
							ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
						}
						else if (ScreenReaderTextSource.TypedValue != TextRoleTextSource.None)
						{
							if (IsBindable(ScreenReaderTextSource.TypedValue) && category.RoleTextExists(ScreenReaderRoleName.TypedValue))
							{
								ScreenReaderTextDefinition = category.GetRoleText(ScreenReaderRoleName.TypedValue);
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
						else if (ToolTipTextSource.TypedValue != TextRoleTextSource.None)
						{
							if (IsBindable(ToolTipTextSource.TypedValue) && category.RoleTextExists(ToolTipRoleName.TypedValue))
							{
								ToolTipDefinition = new RichText(category.GetRoleText(ToolTipRoleName.TypedValue));
							}
							else
							{
								SetToolTipDefinitionFromExpression();
							}
						}
					}
				}
				else
				{
					Visibility.SetTypedExplicit(Types.Visibility.Hidden);
				}
			}
		}

		public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
		{
			return new StyleableFontDefinition(false);
		}

		public override void ApplyStyle(Style style)
		{
			base.ApplyStyle(style);

			foreach (Property property in Properties)
			{
				if (property is RichTextProperty)
				{
					(property as RichTextProperty).ApplyStyle(style);
				}
			}
		}


		public override void Parse(Parser parser, bool allowExpressionFonts, bool parseCombinedFonts = false)
		{
			base.Parse(parser, allowExpressionFonts, parseCombinedFonts);
		}


		public override void ResetIsParsed()
		{
			base.ResetIsParsed();
			_fontDefinition = null;
		}

		public override HorizontalAlignment GetPropertyHorizontalTextAlignment(RichTextProperty richTextProperty)
		{
			if (richTextProperty.Name.Equals(TextName))
			{
				return HorizontalTextAlignment.TypedValue;
			}

			return base.GetPropertyHorizontalTextAlignment(richTextProperty);
		}

		public override string GetTextPropertyName(string propertyName)
		{
			if (propertyName.Equals(FontNameName, StringComparison.OrdinalIgnoreCase))
			{
				return TextName;
			}
			return base.GetTextPropertyName(propertyName);
		}

		public override string GetRoleTextFontName(string propertyName)
		{
			if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
			{
				if (!IsRoleNameReadOnly())
				{
					return GetFontName(RoleName, false, out _);
				}

				return null;
			}

			return base.GetRoleTextFontName(propertyName);
		}

		public override string GetCustomFontName(string propertyName, bool allowExpressions, out bool isDefinedByExpression)
		{
			if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
			{
				return GetFontName(FontName, allowExpressions, out isDefinedByExpression);
			}

			return base.GetCustomFontName(propertyName, allowExpressions, out isDefinedByExpression);
		}

		public override PropertyValue GetCustomFontPropertyValue(string propertyName)
		{
			if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
			{
				return FontName.PropertyValue;
			}
			return base.GetCustomFontPropertyValue(propertyName);
		}

		internal static Visibility ExtractVisibility(Category category)
		{
			if (category == null || string.IsNullOrEmpty(category.Text))
			{
				return Types.Visibility.Hidden;
			}

			return RouteItemText.ExtractVisibility(category.Field);
		}

	}
}
