namespace PritaNor.Blaise.Layout.Shared
{
    /// <summary>
    /// User setting how much Transition Document Audit Trail will be generated
    /// </summary>
    public enum AuditTrailLevel
    {
        /// <summary>
        /// No audit trail
        /// </summary>
        None = 0,

        /// <summary>
        /// Session level audit trail
        /// </summary>
        Session = 1,

        /// <summary>
        /// Page level audit trail
        /// </summary>
        Page = 2,

        /// <summary>
        /// Field level audit trail
        /// </summary>
        Field = 3,

        /// <summary>
        /// Field and Answer level audit trail
        /// </summary>
        Answer = 4,

		/// <summary>
		/// Keyboard / navigationlevel audit trail
		/// </summary>
		Keyboard = 5,
    }

	/// <summary>
	/// Distinguishes the setting of a Layout Instruction.
	/// </summary>
	public enum LayoutInstructionLevel
	{
		/// <summary>
		/// A Layout Instruction only used for the LayoutSpecification.
		/// </summary>
		LayoutSpecification,

		/// <summary>
		/// A Layout Instruction only used for a LayoutSet.
		/// </summary>
		LayoutSet,

		/// <summary>
		/// A Layout Instruction only used for a Parallel.
		/// </summary>
		Parallel
	}

	/// <summary>
	/// Distinguishes how a Layout Instruction is to be scoped.
	/// </summary>
	public enum LayoutInstructionScope
	{
		/// <summary>
		/// A Layout Instruction that can only affect its field ("This Block Field").
		/// </summary>
		Block,

		/// <summary>
		/// A Layout Instruction that can only affect the field administered by the parent.
		/// </summary>
		Instance,

		/// <summary>
		/// A Layout Instruction that can only affect all fields of a given type.
		/// </summary>
		Type,

		/// <summary>
		/// A Layout Instruction that creates a template for the purpose of using it as template for a group of fields
		/// </summary>
		GroupTemplate
	}

	/// <summary>
	/// Contains the available Layout Instruction types.
	/// </summary>
	public enum LayoutInstructionType
	{
		/// <summary>
		/// A Template Instruction.
		/// </summary>
		Template,

		/// <summary>
		/// A Grid Instruction.
		/// </summary>
		Grid,

		/// <summary>
		/// A New Page Instruction.
		/// </summary>
		NewPage,
                
		/// <summary>
		/// A Group Instruction. (No longer in use.)
		/// </summary>
		Group,

		/// <summary>
		/// A FormatInfo Instruction. IUsed to group a function of the InstructionTreeView.
		/// </summary>
		FormatInfo,

        /// <summary>
        /// A Critical Field Instruction. Used to group a function of the InstructionTreeView 
        /// </summary>
        CriticalField,

		/// <summary>
        /// A AllowClientRule Instruction. Use to group fields for End User Interaction
        /// </summary>
        AllowClientRule

	}

	/// <summary>
	/// Indicates the position of a page break relative to a field.
	/// </summary>
	public enum NewPagePosition
	{
		/// <summary>
		/// There is no page break.
		/// </summary>
		None,

		/// <summary>
		/// There is a page break before the field.
		/// </summary>
		Before,

		/// <summary>
		/// There is a page break after the field.
		/// </summary>
		After,

		/// <summary>
		/// There is a page break between this field and the next one in the set.
		/// </summary>
		Between,

		/// <summary>
		/// There is a page break both before and after the field.
		/// </summary>
		BeforeAfter
    }

	/// <summary>
	/// Indicates which blocks a new page instruction should be next to.
	/// </summary>
	public enum AssignmentLocator
	{
		/// <summary>
		/// The new page was in an unspecified location.
		/// </summary>
		None,

		/// <summary>
		/// The new page is located before a given block.
		/// </summary>
		Before, // new page before block

		/// <summary>
		/// The new page is located after a given block.
		/// </summary>
		After, // new page after block

		/// <summary>
		/// The new page is located at a given block. Belongs to that block.
		/// </summary>
		At, // new page at block

		/// <summary>
		/// The new page is located between two given blocks.
		/// </summary>
		Between, // new page between block1 and block2

		/// <summary>
		/// The new page is located before the first block and after the last block, inverse of "Between".
		/// </summary>
		BeforeAfter, // new page before first and after last block, inverse of new page between

		/// <summary>
		/// The new page is located between two given blocks.
		/// </summary>
		FromTo // new page between block1 and block2
	}

	/// <summary>
	/// Indicates the role a given FontDefintion is intended to fullfill
	/// </summary>
	public enum FontType
    {
		/// <summary>
		/// Indicates the IBS main font
		/// </summary>
		Default,

		/// <summary>
		/// Indicates that the font is a control font
		/// </summary>
		Control,

		/// <summary>
		/// Indicates that the font is a role font
		/// </summary>
		TextRole,

		/// <summary>
		/// Indicates that the font is a font with some other usage
		/// </summary>
		UserDefined,
		Base, ControlFontDef, DatabaseFontDef, Question, TextFontDef, None, Regular,
    }

	/// <summary>
	/// Display directions that are used in XPS
	/// </summary>
	public enum FlowDirection
	{
		/// <summary>
		/// Content is displayed left-to-right
		/// </summary>
		LeftToRight,

		/// <summary>
		/// Content is displayed right-to-left
		/// </summary>
		RightToLeft
	}

	/// <summary>
	/// Indicates the choosen printing style for multiple blocks.
	/// </summary>
	public enum PageBreakConvertSettings
    {
		/// <summary>
		/// Indicates multiple blocks should be printed before the first field.
		/// </summary>
        BeforeFirst,

		/// <summary>
		/// Indicates multiple blocks should be printed after the last field.
		/// </summary>
        AfterLast
    }

	/// <summary>
	/// Used to discern a particular page from its fellow pages,
	/// so as to appropriately render the enclosing template.
	/// </summary>
	public enum PageKind
	{
		/// <summary>
		/// Indicates a Page type of MasterPage
		/// </summary>
		MasterPage,					// Represents a fixed part of a layout

		/// <summary>
		/// Indicates a Page type of IntroPage
		/// </summary>
		IntroPage,					// Represents an intro of the instrument

		/// <summary>
		/// Indicates a Page type of ReceiptPage
		/// </summary>
		ReceiptPage,				// Represents a receipt shown upon exiting from the instrument

		/// <summary>
		/// Indicates a Page type of ErrorPage
		/// </summary>
		ErrorPage,					// Represents an error message shown upon malfunction

		/// <summary>
		/// Indicates a Page type of AbortPage
		/// </summary>
		AbortPage,					// Represents a text shown upon user decision to abort form filling

		/// <summary>
		/// Indicates a Page type of CustomPage
		/// </summary>
		CustomPage,					// Represents a custom application screen shown upon request,
		Classification, Custom, CustomAfterword, CustomForeword, EditData, Editcodes, End, EndPage, Exit, General, LayoutPage, NotStartedYet, Question, Regular, Result, Root, Summary, Survey, SurveyAborted, SurveyConfiguring, SurveyEnd,
	}                               // distinguished by its name (in the value of the Tag attribute of Page element)


	/// <summary>
	/// Indicates the Media type of a given Medium.
	/// </summary>
	public enum MediumType
	{
		/// <summary>
		/// Indicates a Media of Type Image
		/// </summary>
		Image, 

		/// <summary>
		/// Indicates a Media of Type Audio
		/// </summary>
		Audio, 

		/// <summary>
		/// Indicates a Media of Type Video
		/// </summary>
		Video,

		/// <summary>
		/// Indicates a Media of Type Document
		/// </summary>
		Document,
		Internet, Other, Screen,
		// The presentation media Runtime.Services.Shared converts to and from the resource contract
		Default, Text, Speech, Braille,
	}

	/// <summary>
	/// Contains the navigation directions for the User.
	/// </summary>
	public enum NavigationDirection
	{
		/// <summary>
		/// The user is not navigating into a direction.
		/// </summary>
		Neutral,

		/// <summary>
		/// The direction is forward, towards the next PageIndex.
		/// </summary>
		Forward,

		/// <summary>
		/// The direction is backward, towards PageIndex 0.
		/// </summary>
		Backward
	}

	/// <summary>
	/// Determines the Resize Mode for a screen.
	/// </summary>
	public enum ResizeMode
	{
		/// <summary>
		/// Indicates that the Screen should be stretched to fill the available space.
		/// </summary>
		Auto,

		/// <summary>
		/// Indicates that the Screen should be of a fixed size.
		/// </summary>
		Fixed,
		Absolute, Continuous, Grow, LogicalSize,
	}

    /// <summary>
    /// Indicates the kind of difference between two sets of layout resources.
    /// </summary>
    public enum ResourceDifferenceType
	{
		/// <summary>
		/// Indicates a Difference has occurred due to an addition of an element.
		/// </summary>
		Added,

		/// <summary>
		/// Indicates a Difference has occurred due to a deletion of an element.
		/// </summary>
		Deleted,

		/// <summary>
		/// Indicates a Difference has occurred due to a change of an element.
		/// </summary>
		Changed,
		AdditionalInProject, DifferenceInProject, MissingInProject, Removed,
	}

	/// <summary>
	/// Indicates the type of a given Layout Resource.
	/// </summary>
	public enum ResourceElementType
	{
		/// <summary>
		/// Indicates a Resource Element of Type Langauages
		/// </summary>
		Languages,

		/// <summary>
		/// Indicates a Resource Element of Type Langauage
		/// </summary>
		Language,

		/// <summary>
		/// Indicates a Resource Element of Type TextRoles
		/// </summary>
		TextRoles,

		/// <summary>
		/// Indicates a Resource Element of Type TextRole
		/// </summary>
		TextRole,

		/// <summary>
		/// Indicates a Resource Element of Type TypeReferences
		/// </summary>
		TypeReferences,

		/// <summary>
		/// Indicates a Resource Element of Type TypeReference
		/// </summary>
		TypeReference,

		/// <summary>
		/// Indicates a Resource Element of Type FieldReferences
		/// </summary>
		FieldReferences,

		/// <summary>
		/// Indicates a Resource Element of Type FieldReference
		/// </summary>
		FieldReference,

		/// <summary>
		/// Indicates a Resource Element of Type FunctionDeclarations
		/// </summary>
		FunctionDeclarations,

		/// <summary>
		/// Indicates a Resource Element of Type FunctionDeclaration
		/// </summary>
		FunctionDeclaration,

		/// <summary>
		/// Indicates a Resource Element of Type StyleElements
		/// </summary>
		StyleElements,

		/// <summary>
		/// Indicates a Resource Element of Type StyleElement
		/// </summary>
		StyleElement,

		/// <summary>
		/// Indicates a Resource Element of Type Styles
		/// </summary>
		Styles,

		/// <summary>
		/// Indicates a Resource Element of Type Style
		/// </summary>
		Style,

		/// <summary>
		/// Indicates a Resource Element of Type EmbeddedFonts
		/// </summary>
		EmbeddedFonts,

		/// <summary>
		/// Indicates a Resource Element of Type Embedded Font
		/// </summary>
		EmbeddedFont,

		/// <summary>
		/// Indicates a Resource Element of Type FontDefinitions
		/// </summary>
		FontDefinitions,

		/// <summary>
		/// Indicates a Resource Element of Type FontDefinition
		/// </summary>
		FontDefinition,

		/// <summary>
		/// Indicates a Resource Element of Type Media
		/// </summary>
		Media,

		/// <summary>
		/// Indicates a Resource Element of Type Medium
		/// </summary>
		Medium,

		/// <summary>
		/// Indicates a Resource Element of Type Texts
		/// </summary>
		Texts,

		/// <summary>
		/// Indicates a Resource Element of Type Text
		/// </summary>
		Text,

		/// <summary>
		/// Indicates a Resource Element of Type Templates
		/// </summary>
		Templates,

		/// <summary>
		/// Indicates a Resource Element of Type Template
		/// </summary>
		Template,

		/// <summary>
		/// Indicates a Resource Element of Type ResourceSets
		/// </summary>
		ResourceSets,

		/// <summary>
		/// Indicates a Resource Element of Type ResourceSet
		/// </summary>
		ResourceSet,
		Page, RET_Template, ResourceFontDefinition, ResourceMedium, ResourceSetDefinitionList, ResourceTemplate, ResourceText,
	}

	/// <summary>
	/// Indicates the status of a given resource compared to the Reference Set.
	/// </summary>
	public enum ResourceStatus
	{
		/// <summary>
		/// The status is default, it may be the sole set, or the default set, identical to the first set provided.
		/// </summary>
		Default,

		/// <summary>
		/// The element is added compared to the base set.
		/// </summary>
		Added,

		/// <summary>
		/// The element has changed compared to the base set.
		/// </summary>
		Changed,
		Available, Current, Modified, New, None, NotAvailable, NotSaved, Saved, Unchanged, Unmodified,
	}

    /// <summary>
    /// Indicates what type of Custom Property this is
    /// </summary>
    public enum CustomPropertyType
    {
        /// <summary>
        /// Values are explicit, so reordering members does not renumber them. Unspecified is 0 and
        /// is therefore the default value of this type.
        /// </summary>
        Unspecified = 0,
        SystemText = 1,
        /// <summary>
        /// Image is 2 here but 4 in CustomPropertyKind, so convert between the two enums by name
        /// rather than by casting the number.
        /// </summary>
        Image = 2,
        Audio = 3,
        /// <summary>
        /// Video is 4 here but 6 in CustomPropertyKind.
        /// </summary>
        Video = 4,
        Document = 5,
    }

    /// <summary>
    /// Indicates what kind of Custom Property this is
    /// </summary>
    public enum CustomPropertyKind
    {
        /// <summary>
        /// Members are in alphabetical order with Unspecified last at 7, so
        /// default(CustomPropertyKind) is Audio, not Unspecified.
        /// </summary>
        Audio = 0,
        Control = 1,
        Document = 2,
        Font = 3,
        Image = 4,
        Text = 5,
        Video = 6,
        Unspecified = 7,
        SystemText = 8, FormTreeElement = 9,
        ControlName, String,
    }

    /// <summary>
    /// The data entry modes that can be combined into a set of supported modes.
    /// </summary>
    public enum DataEntryMode
    {
        /// <summary>
        /// Each mode is a separate bit, so modes combine into one int; CAPI plus CADI gives 5. A
        /// new mode needs the next free power of two, which is 8.
        /// </summary>
        CAPI = 1,
        /// <summary>
        /// DataEntryModeConstants.DefaultDataEntryModes combines this value with CAPI into 3.
        /// </summary>
        CASI = 2,
        /// <summary>
        /// The enum has no Flags attribute, so ToString turns a combined value such as 5 into "5".
        /// DataEntryModeHelper.GetSupportedModes lists the names instead.
        /// </summary>
        CADI = 4,
    }

	/// <summary>
	/// Distinguishes the attributes that a FormatInfo can have.
	/// </summary>
    public enum FormatInfoAttributes
    {
        /// <summary>
        /// Only the first member is numbered and the rest count up by one, so PasswordChar is 4,
        /// Format is 18 and PMString is 30. Inserting or moving a member renumbers every member
        /// after it.
        /// </summary>
        ControlHorizontalAlignment = 0,
        ControlVerticalAlignment,
        ControlHorizontalContentAlignment,
        ControlVerticalContentAlignment,
        PasswordChar,
        RequiredDepth,
        MinimumDepth,
        DateSeparator,
        DateStyle,
        DayLeadingZero,
        MonthLeadingZero,
        YearStyle,
        CenturySettings,
        Epoch,
        HideEmptyItems,
        UseDigitGrouping,
        DigitGroupingSymbol,
        DigitGroupSize,
        Format,
        NegativeSignSymbol,
        ShowLeadingZeroes,
        DecimalSymbol,
        SetSeparator,
        EditMask,
        BlankChar,
        TimeSeparator,
        TimeStyle,
        HourFormat,
        HourLeadingZero,
        AMString,
        PMString
    }
}
