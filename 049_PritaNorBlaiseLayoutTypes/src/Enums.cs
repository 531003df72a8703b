using System.ComponentModel;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types {
    /// <summary>
    /// Each enum's first member is its default value, so reordering members changes what an unset
    /// field means.
    /// </summary>
    public enum BrushType {
        SolidColor, LinearGradient, Image
    }

    public enum CategoryTextSource {
        Text,
        Code,
        Name,
        TextOrName,
        None
    }

    public enum CustomPropertyDefinitionCollectionAction {
        Add,
        Remove
    }

	public enum DateControlAppearance {
		TextBoxes, DatePicker, TextBox, DropDownLists
	}

	/// <summary>
	/// Unlike UnitType, this has an Undefined default plus Percentage and Star.
	/// </summary>
	public enum GridUnitType {
        Undefined,
        Auto, 
        Pixel,
        Percentage, 
        Star
    }

	public enum DisplayName {
		Name, 
		LocalName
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
        None
    }

	public enum GeneralTextSource {
		None,
		Key,
		Literal,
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
		Center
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
		TextOrLiteral
	}

    [StyleElement]
    public enum LineStyle {
        Solid,
        Dash,
        Dot
    }
    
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
        TextOrName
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
		None
	}

	public enum PlaceholderArrangementType {
        Columns, 
        Rows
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
		StringEditor,
		FieldName,
		PropertyDropDown,
		LanguageDropDown,
		ControlStyleDropDown,
		DataField, DataGroup, BlockFieldName,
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
        Control
	}

	[StyleElement]
	public enum ScrollBarVisibility {
        None,
        Visible,
        Auto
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
		Auto
	}


	public enum SpecialAnswerTextSource {
		SpecialAnswerInfo,
		Key,
		Text,
		Name,
		TextOrName,
		None
	}

	/// <summary>
	/// The Stretch member shares the enum's name, so it is written Stretch.Stretch.
	/// </summary>
	public enum Stretch {
		Center,
		Stretch,
		Fit,
		Fill,
		None, Uniform, UniformToFill
	}

	public enum TextRoleButtonTextSource {
		None,
		TextOrName,
		Text,
		Name
	}

	public enum TextRoleTextSource {
		None,
		TextOrName,
		Text,
		Name,
		Key,
		TextOrKey,
		Literal,
		TextOrLiteral
	}

	public enum TextSource {
		TextOrName,
		Text,
		Name,
        None
	}

	public enum TimeControlAppearance {
		DropDownLists,
		TextBox,
		TimePicker,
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
		Bottom
	}

	/// <summary>
	/// Default is Visible.
	/// </summary>
	[StyleElement]
	public enum Visibility {
		Visible,
		Hidden,
		Collapsed
	}

	public enum WatermarkTextBoxAppearance {
		TextBox,
		PasswordBox
	}
}
