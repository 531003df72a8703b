/*
 * Holds the enumerations used by the layout contract types. In each enum marked [DataContract],
 * only members with [EnumMember] belong to the contract, and unmarked names are aliases that share
 * an earlier member's value. CustomPropertyKind2 and CustomPropertyType carry no contract
 * attributes and serve as tags returned by the custom property classes. Values count up from zero
 * in declared order, and similar enums order them differently, so convert between them by name,
 * not by cast.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    /// <summary>
    /// Auto is 0, Pixel 1, Stretch 2 and Percentage 3. GridUnitType has Percentage at 2, so casting
    /// UnitType.Percentage to GridUnitType gives Star, and the reverse cast gives Stretch.
    /// </summary>
    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum UnitType
    {
        [EnumMember]
        Auto,
        [EnumMember]
        Pixel,
        [EnumMember]
        Stretch,
        [EnumMember]
        Percentage,
    }

    /// <summary>
    /// Solid, SolidColorBrush and SolidColor are all 0, so a comparison by value matches any of
    /// them. Enum.ToString on such a value may return any name that shares it, so don't compare the
    /// string it returns.
    /// </summary>
    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum BrushType
    {
        [EnumMember]
        SolidColor,
        [EnumMember]
        LinearGradient,
        [EnumMember]
        Image,

        // The names Runtime.DataConversion uses
        SolidColorBrush = SolidColor, LinearGradientBrush = LinearGradient, ImageBrush = Image,
        // The name Layout.ControlsAndroid uses
        Solid = SolidColor
    }

    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum LineStyle
    {
        [EnumMember]
        Solid,
        [EnumMember]
        Dash,
        [EnumMember]
        Dot
    }

    /// <summary>
    /// The contract values are DropDownLists 0, TextBox 1, TimePicker 2 and TextBoxes 3. Each later
    /// name is an alias, so Short is 1, Long is 0 and Iso8601 is 2.
    /// </summary>
    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/12")]
    public enum TimeControlAppearance
    {
        [EnumMember]
        DropDownLists,
        [EnumMember]
        TextBox,
        [EnumMember]
        TimePicker,
        [EnumMember]
        TextBoxes,
        TextInput = TextBox, Timepicker = TimePicker, ThreeParts = TextBoxes, Measure = DropDownLists,
        // The names Layout.ControlsAndroid uses: the time only from the picker, the time from lists
        Value = TimePicker, Angular = DropDownLists,
        // The names Runtime.AndroidConversion gives the four appearances, each shown as a time text box
        Short = TextBox, Medium = TextBoxes, Long = DropDownLists, Iso8601 = TimePicker
    }

    /// <summary>
    /// Here TextBoxes is 0, DatePicker 1, TextBox 2 and DropDownLists 3, unlike
    /// TimeControlAppearance, where TextBox is 1. MonthNameDropdown and MonthNumberDropdown both
    /// equal DropDownLists, so once assigned they can't be told apart.
    /// </summary>
    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/12")]
    public enum DateControlAppearance
    {
        [EnumMember]
        TextBoxes,
        [EnumMember]
        DatePicker,
        [EnumMember]
        TextBox,
        [EnumMember]
        DropDownLists,
        DefaultValueText = TextBox, DatePickerIcon = DatePicker, Watermark = TextBoxes, DatePickerIconWatermark = DropDownLists,
        // The names Runtime.DataConversion converts the layout's appearances to
        Standard = TextBoxes, Calendar = DatePicker, MonthNameDropdown = DropDownLists, MonthNumberDropdown = DropDownLists,
        // The names Layout.ControlsAndroid uses: typed only, the date only from the picker
        Text = TextBox, DropDown = DatePicker,
        // The names Runtime.AndroidConversion gives the four appearances, each shown as a date text box
        Short = TextBox, Medium = TextBoxes, Long = DropDownLists, Iso8601 = DatePicker
    }

    /// <summary>
    /// Pixels, Absolute and AbsoluteStar all equal Pixel (1), and Relative and Remainder equal Star
    /// (3). A switch may name each value only once, so it can use just one of these aliases per
    /// case.
    /// </summary>
    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum GridUnitType
    {
        [EnumMember]
        Auto,
        [EnumMember]
        Pixel,
        [EnumMember]
        Percentage,
        [EnumMember]
        Star,

        // The names Layout.Measurement uses for the units above
        Pixels = Pixel, Absolute = Pixel, AbsoluteStar = Pixel,
        // The name Layout.ControlsAndroid uses
        Relative = Star,
        // The names Runtime.AndroidConversion uses
        Remainder = Star, Automatic = Auto
    }

    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum HorizontalAlignment
    {
        [EnumMember]
        Left,
        [EnumMember]
        Center,
        [EnumMember]
        Right,
        [EnumMember]
        Stretch
    }

    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum Orientation
    {
        [EnumMember]
        Horizontal,
        [EnumMember]
        Vertical
    }

    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum ScrollBars
    {
        [EnumMember]
        None,
        [EnumMember]
        Horizontal,
        [EnumMember]
        Vertical,
        [EnumMember]
        Both,
        [EnumMember]
        Auto,
    }

    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum Stretch
    {
        [EnumMember]
        Center,
        [EnumMember]
        Stretch,
        [EnumMember]
        Fit,
        [EnumMember]
        Fill,
        [EnumMember]
        None,
        [EnumMember]
        Uniform,
        [EnumMember]
        UniformToFill
    }

    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum TickPlacement
    {
        [EnumMember]
        TopLeft,
        [EnumMember]
        BottomRight,
        [EnumMember]
        Both,
        [EnumMember]
        None,
    }

    /// <summary>
    /// NotSet is 4, so an unset VerticalAlignment field holds Top (0), not NotSet.
    /// </summary>
    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum VerticalAlignment
    {
        [EnumMember]
        Top,
        [EnumMember]
        Center,
        [EnumMember]
        Bottom,
        [EnumMember]
        Stretch,
        // A text alignment the control leaves to its style (the Layout.Controls text controls start with it)
        [EnumMember]
        NotSet,
    }

    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum Visibility
    {
        [EnumMember]
        Visible,
        [EnumMember]
        Hidden,
        [EnumMember]
        Collapsed
    }

    /// <summary>
    /// None is 0 here as in ScrollBars, but Auto is 2 here and 4 there, so the two enums don't
    /// convert by cast.
    /// </summary>
    [DataContract(Namespace = @"http://www.blaise.com/layout/2014/06")]
    public enum ScrollBarVisibility
    {
        [EnumMember]
        None,
        [EnumMember]
        Visible,
        [EnumMember]
        Auto,
    }

    /// <summary>
    /// Unspecified is 4, so a default GridType is None.
    /// </summary>
    [DataContract(Namespace = @"http://www.blaise.com/common/2014/06")]
    public enum GridType
    {
        [EnumMember]
        None,
        [EnumMember]
        Horizontal,
        [EnumMember]
        Vertical,
        [EnumMember]
        Both,
        [EnumMember]
        Unspecified,
    }

    /// <summary>
    /// This is the contract kind list. CustomPropertyKind2 lacks SystemText, adds Control, Font and
    /// Text, and starts with Audio instead of Unspecified, so values don't carry over between them
    /// by cast.
    /// </summary>
    [DataContract(Namespace = @"http://www.blaise.com/layout/2014/09")]
	public enum CustomPropertyKind
	{
		[EnumMember]
		Unspecified,
		[EnumMember]
		SystemText,
		[EnumMember]
		Image,
		[EnumMember]
		Audio,
		[EnumMember]
		Video,
		[EnumMember]
		Document
	}


    [DataContract(Namespace = @"http://www.blaise.com/layout/2015/06")]
    public enum PageRange
    {
        [EnumMember]
        CurrentPage,
        [EnumMember]
        AllPages
    }

    [DataContract(Namespace = @"http://www.blaise.com/layout/2015/06")]
    public enum PaperOrientation
    {
        [EnumMember]
        Portrait,
        [EnumMember]
        Landscape
    }

    [DataContract(Namespace = @"http://www.blaise.com/layout/2015/06")]
    public enum PaperSize
    {
        [EnumMember]
        A4,
        [EnumMember]
        A3,
        [EnumMember]
        A5,
        [EnumMember]
        Letter,
        [EnumMember]
        Tabloid
    }

	/// <summary>
	/// Unspecified is last (7), so a default CustomPropertyKind2 reads as Audio.
	/// </summary>
	public enum CustomPropertyKind2{Audio, Control, Document, Font, Image, Text, Video, Unspecified }
	/// <summary>
	/// Each member matches one ICustom...Property interface whose Value has that type. String
	/// covers every ICustomStringProperty kind, and CustomPropertyKind2 tells those kinds apart.
	/// </summary>
	public enum CustomPropertyType{Boolean, Brush, Color, CornerRadius, Double, GridType, HorizontalAlignment, Int, LineStyle, Orientation, ScrollBarVisibility, String, Thickness, TickPlacement, Unit, VerticalAlignment, Visibility,}
}
