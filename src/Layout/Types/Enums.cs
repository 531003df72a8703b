/*
 * Declares the enumerations used as layout property types. None of them sets explicit numbers, so
 * each member's numeric value is its position in the list. A member written as "Alias = Member"
 * takes the same number as the member it names, so parsing either name gives one value, and
 * Enum.ToString may print either name for it. Members listed after such aliases, and names that
 * look like aliases but have no "=", get new numbers of their own.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types {
    /// <summary>
    /// Each enum's first member is its default value, so reordering members changes what an unset
    /// field means.
    /// </summary>
    public enum BrushType {
        SolidColor, LinearGradient, Image,
        /// <summary>
        /// These are aliases: SolidColorBrush is 0, LinearGradientBrush is 1 and ImageBrush is 2,
        /// the same numbers as the members they name.
        /// </summary>
        SolidColorBrush = SolidColor, ImageBrush = Image, LinearGradientBrush = LinearGradient,
    }

    public enum CategoryTextSource {
        Text,
        Code,
        Name,
        TextOrName,
        None,
        /// <summary>
        /// FromCode, FromName and FromRoleText reuse the values of Code (1), Name (2) and RoleText
        /// (9), while CategoryCode through Literal take 5 to 11.
        /// </summary>
        CategoryCode, CategoryCodeAndName, CategoryName, LabelRoleText, RoleText, FromRoleTextOrText, Literal, FromCode = Code, FromName = Name, FromRoleText = RoleText,
    }

    public enum CustomPropertyDefinitionCollectionAction {
        Add,
        Remove
    }

	public enum DateControlAppearance {
		TextBoxes, DatePicker, TextBox, DropDownLists,
		Calendar, MonthNameDropdown, MonthNumberDropdown, Standard,
	}

	/// <summary>
	/// Unlike UnitType, this has an Undefined default plus Percentage and Star.
	/// </summary>
	public enum GridUnitType {
        Undefined,
        Auto, 
        Pixel,
        Percentage, 
        Star,
        /// <summary>
        /// These come after Star (4), so Content is 5 and Weight is 10.
        /// </summary>
        Content, Proportional, Relative, SizeToContents, Stretch, Weight,
    }

	public enum DisplayName {
		Name, 
		LocalName,
		FullName, FullyQualified, Label, Local, Short,
	}

    /// <summary>
    /// Defaults to TextOrName, whereas several other text-source enums default to None.
    /// </summary>
    public enum FieldTextSource {
        TextOrName, 
        Text, 
        Name, 
        Value,
        AnswerInfo,
        None,
        AnswerInfoLabel, RoleName, SelectedText,
    }

	public enum GeneralTextSource {
		None,
		Key,
		Literal,
		CustomText, Empty, IndividualExpression, Markup, NamedText, NoText, System, SystemExpression, SystemText,
	}

    [StyleElement]
    public enum GridType {
        None,
        Horizontal,
        Vertical,
        Both
    }

    [StyleElement]
	public enum HorizontalAlignment {
		Left,
		Right,
		Center,
		/// <summary>
		/// Default (3) and NotSet (4) are separate values, and neither is the zero value Left.
		/// </summary>
		Default, NotSet,
	}

	public enum InputControlTextSource {
		None,
		TextOrName,
		Text,
		Name,
		AnswerInfo,
		TextOrAnswerInfo,
		Key,
		TextOrKey,
		Literal,
		TextOrLiteral,
		/// <summary>
		/// Answer starts at 10, right after TextOrLiteral (9).
		/// </summary>
		Answer, Caption, DefaultValue, DefaultValueValidationText, DefaultValueWatermarkKey, DefaultValueWatermarkTextValue, FieldExternal, FieldName, LocalName, Markup, Markup2, Markup2External, MarkupExternal, RoleText, RoleTextMarkup, ValidationText, WatermarkKey, WatermarkTextValue,
	}

    [StyleElement]
    public enum LineStyle {
        Solid,
        Dash,
        Dot
    }
    
	/// <summary>
	/// Eight directions with no centre member, numbered row by row from TopLeft (0) to BottomRight
	/// (7).
	/// </summary>
	public enum LinearGradientKind {
		TopLeft,
		Top,
		TopRight,
		Left,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

    public enum NameTextSource {
        Name,
        TextOrName,
        ElementRoleText, RoleText,
    }

	[StyleElement]
	public enum Orientation {
		Horizontal,
		Vertical
	}

    public enum PageRange {
        AllPages,
        CurrentPage
    }

	[StyleElement]
    public enum PaperOrientation {
        Portrait,
        Landscape
    }

	[StyleElement]
	public enum PaperSize {
		A4,
		A3,
		A5,
		Letter,
		Tabloid
	}

	public enum ParameterSource {
		Control,
		Column,
		Row,
		/// <summary>
		/// None is 3 here, not the zero value, so an unset field reads as Control.
		/// </summary>
		None,
		DesignTime, Explicit, Form, Style, User,
	}

	public enum PlaceholderArrangementType {
        Columns, 
        Rows,
        /// <summary>
        /// Row is 5, a value distinct from Rows (1).
        /// </summary>
        ColumnText, Fill, Fixed, Row, Space, Star,
    }

	/// <summary>
	/// Default is Default; adding new members at the end keeps existing numeric values unchanged.
	/// </summary>
	public enum PropertyEditor {
		Default,
		TextRoleDropDown,
		FieldReferenceDropDown,
		FontDefinitionDropDown,
		ImageSourceDropDown,
		AudioSourceDropDown,
		VideoSourceDropDown,
		DocumentSourceDropDown,
		ParameterCollectionEditor,
		DefaultTemplatesEditor,
		RichTextEditor,
		StyleDropDown,
		ControlDropDown,
		TextDropDown,
		CustomPageDropDown,
		RuntimeParameterDropDown,
		/// <summary>
		/// StringEditor, for example, is 16, and inserting a member above it would shift this
		/// number and every later one.
		/// </summary>
		StringEditor,
		FieldName,
		PropertyDropDown,
		LanguageDropDown,
		ControlStyleDropDown,
		DataField, DataGroup, BlockFieldName,
		Code, ControlImage, DateList, DevelopmentFieldReference, DevelopmentRoleName, ExpressionPlusEditor, File, FileName, FontEditor, MultiLingualText, ResourceStringEditor, RichTextDialog, RoleName, RoleTextEditor, SelectionEditorFromSelectedNode, SpecialAnswerKey, SystemTextEditorName, TemplateReferences, Text, TextItem, TextRole,
	}

	public enum PropertyStyleKind {
		None,
		Value,
		StyleElement
	}

	public enum ResourceKind {
		Language,
		TextRole,
		TypeReference,
		FieldReference,
		FunctionDeclaration,
		StyleElement,
		Style,
		EmbeddedFont,
		FontDefinition,
		Medium,
		Text,
		Template,
		ResourceSet,
        Control,
		/// <summary>
		/// RK_Language, RK_TextRole and RK_TypeReference have no "=", so they are 15, 16 and 17 and
		/// compare unequal to Language (0), TextRole (1) and TypeReference (2).
		/// </summary>
		Image, RK_Language, RK_TextRole, RK_TypeReference,
	}

	[StyleElement]
	public enum ScrollBarVisibility {
        None,
        Visible,
        Auto,
        /// <summary>
        /// Gone (3) and None (0) are different values.
        /// </summary>
        Gone,
    }

	/// <summary>
	/// Separate from ScrollBarVisibility: this adds Horizontal, Vertical and Both, and its Auto is
	/// the last member.
	/// </summary>
	public enum ScrollBars {
		None,
		Horizontal,
		Vertical,
		Both,
		Auto,
		BothAuto,
	}


	public enum SpecialAnswerTextSource {
		SpecialAnswerInfo,
		Key,
		Text,
		Name,
		TextOrName,
		None,
		/// <summary>
		/// The member named Default is 6, while the zero value of this enum is SpecialAnswerInfo.
		/// </summary>
		Default, DefinedRoleText, DefinedSubElementText, FieldName, KeyToTextInLangSet, Null, RoleText, UserDefinedText, Value,
	}

	/// <summary>
	/// The Stretch member shares the enum's name, so it is written Stretch.Stretch.
	/// </summary>
	public enum Stretch {
		Center,
		Stretch,
		Fit,
		Fill,
		/// <summary>
		/// None is 4, Uniform 5 and UniformToFill 6, while the zero value is Center, not None or
		/// Stretch.
		/// </summary>
		None, Uniform, UniformToFill
	}

	public enum TextRoleButtonTextSource {
		None,
		TextOrName,
		Text,
		Name,
		RoleName, RoleText, RoleTextOnly, RouteSectionName, SelectedItemName,
	}

	public enum TextRoleTextSource {
		None,
		TextOrName,
		Text,
		Name,
		Key,
		TextOrKey,
		Literal,
		TextOrLiteral,
		/// <summary>
		/// FromRoleText and the other From names are not aliases: with no "=" each takes the next
		/// number after Variable, so none equals RoleText or Text. Default, Auto and Undefined are
		/// also ordinary members here, and the zero value is None.
		/// </summary>
		AdviceRoleText, AnswerInfoLabel, AssistantRoleText, Attribute, Auto, CategoryName, CategorySystemText, CategoryText, CodeOfValue, ConditionalRole, ConditionalValue, Custom, CustomText, DDE, DDELiteral, DataModelName, Default, Description, DirectText, Empty, EmptyString, Errormessage, ErrormessageMarkedText, Expression, FieldName, FieldNameWithOrdinalSuffix, FixedText, ImageRole1, Inherit, Inherited, KeyWithOrdinalSuffix, LabelOrTip, LabelRoleText, LanguageDescription, LanguageLocalDescription, LanguageSystemText, LanguageUserDefined, LiteralMarkedText, LiteralText, LocalDescription, LocalName, NamedTextContextDefault, NamedTextContextUpdated, ObjectDefinition, ObjectName, OnFieldContextDefault, OnFieldContextUpdated, PreferredRoleText, QuestionOrTip, Role, Role1, RoleName, RoleOrValueIfRoleIsEmpty, RoleText, RoleTextExpression, RoleTextLiteral, RoleTextOrExpression, RoleTextOrName, RoleTextOrName_Or_Expression, RoleTextOrSystemText, RoleTextOrSystemTextOrExpression, RoleTextWithFixedTextFallback, RoleTextWithObjectNameFallback, RoleTextWithSystemTextFallback, ScreenReaderOrPreferredRoleText, ScreenReaderRoleText, SelectedAnswerInfoLabel, SelectedLiteral, SelectedText, SoundTipRoleText, Specified, SpecifiedKey, StaticText, StaticTextKey, StaticTextResource, StaticTextResourceKey, SystemRole1, SystemText, SystemTextIfActive, SystemTextKey, SystemTextMarkedText, SystemTextWithMarkup, Template, TemplateRows, TextExpression, TextRoleTextFromMarkup, TranslationModel, TranslationModelLiteral, Undefined, UseAnswerName, UseDataValueOrPredefinedTextRole, UseDefinition, UseName, UseOnlyDataValue, UsePredefinedTextRole, UsePredefinedTextRoleWithFallback, UseTextDefinition, UseTextKey, UserDefined, Variable, FromRoleText, FromRoleTextOrText, FromRoleTextOrExpressionText, FromRoleTextOrSystemText, FromText, FromSystemText, FromExpressionText, Value,
	}

	public enum TextSource {
		TextOrName,
		Text,
		Name,
        None,
		/// <summary>
		/// Empty (4) and RoleText (5) come after None (3).
		/// </summary>
		Empty, RoleText,
	}

	public enum TimeControlAppearance {
		DropDownLists,
		TextBox,
		TimePicker,
		/// <summary>
		/// TextBoxes is 3 here, whereas in DateControlAppearance it is the zero value.
		/// </summary>
		TextBoxes
	}

	/// <summary>
	/// Default is TopLeft, not None.
	/// </summary>
	[StyleElement]
	public enum TickPlacement {
		TopLeft,
		BottomRight,
		Both,
		None
	}

	[StyleElement]
	public enum VerticalAlignment {
		Top,
		Center,
		Bottom,
		NotSet,
	}

	/// <summary>
	/// Default is Visible.
	/// </summary>
	[StyleElement]
	public enum Visibility {
		Visible,
		Hidden,
		Collapsed,
		/// <summary>
		/// None is 7, not the zero value Visible, and Invisible (5) and Hidden (1) are also
		/// distinct values.
		/// </summary>
		Disabled, Implicit, Invisible, NonExistent, None, Remove,
	}

	public enum WatermarkTextBoxAppearance {
		TextBox,
		PasswordBox
	}
}
