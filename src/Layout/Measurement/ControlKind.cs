using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.Measurement
{
    /// <summary>
    /// Enum defining the kinds of controls that occur in Blaise
    /// </summary>
    public enum ControlKind
    {
        /// <summary>
        /// A container that uses the grid layout paradigm
        /// </summary>
        Grid = 0,

        /// <summary>
        /// A container that stacks its children from top to bottom
        /// </summary>
        Panel = 1,

        /// <summary>
        /// A control that shows the value of a field that can be set via a category list
        /// </summary>
        ClassificationControl = 2,
        
        /// <summary>
        /// A control that displays or edits a datetime value
        /// </summary>
        DateControl = 3,
        
        /// <summary>
        /// A control that displays a dropdownlist
        /// </summary>
        DropDownList = 4,
        
        /// <summary>
        /// A control that displays a lookup of a set expression field
        /// </summary>
        LookupControl = 5,

        /// <summary>
        /// A control that displays or edits a numeric value
        /// </summary>
        NumberTextBox = 6,

        /// <summary>
        /// A control that displays or edits a string value
        /// </summary>
        StringTextBox = 7,

        /// <summary>
        /// A control that displays or edits a time value
        /// </summary>
        TimeControl = 8,

        /// <summary>
        /// A checkbox that sets the answer category of a field.  Has three values: checked, partially checked, or unchecked.
        /// </summary>
        CategoryCheckBox = 9,

        /// <summary>
        /// A control a list of radiobuttons that each can each set the answer category of a field.
        /// </summary>
        CategoryRadioButton = 10,

        /// <summary>
        /// A checkbox that sets a special answer category of a field.  Has three values: checked, partially checked, or unchecked.
        /// </summary>
        SpecialAnswerCheckBox = 11,

        /// <summary>
        /// A control a list of radiobuttons that each can each set a special answer category of a field.
        /// </summary>
        SpecialAnswerRadioButton = 12,

        /// <summary>
        /// Displays the text of a specific category in a field or specific answer category in a field.
        /// Can also show the "This field is in error" or "Hide errors" text
        /// </summary>
        Response = 13,
        
         /// <summary>
        /// Displays (rich) text retrieved from a text record or translations
        /// </summary>
        Text = 14,

        /// <summary>
        /// A control with button characteristics (such as Save, Cancel, etc.)
        /// </summary>
        Button = 15,

        /// <summary>
        /// A control that displays an image retrieved from a text record or translation
        /// </summary>
        ImageControl = 16,
        
        /// <summary>
        /// A control that displays a list of possible translation languages
        /// </summary>
        LanguageSelector = 17,

        /// <summary>
        /// A control that displays a list of fields that can be navigated to in parallel
        /// </summary>
        ParallelTabs = 18,

        /// <summary>
        /// A control that renders a hyperlink
        /// </summary>
        HyperLink = 19,

        /// <summary>
        /// A control that renders an ellipse
        /// </summary>
        Ellipse = 20,

        /// <summary>
        /// A control that renders a line
        /// </summary>
        Line = 21,

        /// <summary>
        /// A control that renders a rectangle
        /// </summary>
        Rectangle = 22,

        /// <summary>
        /// A control that renders one or more error messages
        /// </summary>
        ErrorText = 23,

        /// <summary>
        /// A control with a button designed to set the category of a specific field
        /// </summary>
        CategoryButton = 24,

        /// <summary>
        /// A control with a button designed to set the special answer category of a specific field
        /// </summary>
        SpecialAnswerButton = 25,

        /// <summary>
        /// A control with a button designed to suppress a specific field
        /// </summary>
        SuppressButton = 26,

        /// <summary>
        /// A control that displays or edits the value of a SetType field
        /// </summary>
        SetTextBox = 27,

        /// <summary>
        /// A control that displays or edits the value of an EnumerationType field
        /// </summary>
        EnumerationTextBox = 28,

        /// <summary>
        /// A control that displays or edits the value of a NumberType field, using a slider
        /// </summary>
        NumberSlider = 29,

        /// <summary>
        /// A control that displays or edits the value of a field using a drop-down list
        /// </summary>
        LookupTextBox = 30,
    
        /// <summary>
        /// A control that displays a field selection list for an index
        /// </summary>
        IndexControl = 31,

        /// <summary>
        /// A button that has the effect of the "Switch language" button
        /// </summary>
        LanguageButton = 32,

        /// <summary>
        /// Members are matched by name when other kind enums are converted to ControlKind, so
        /// renaming one breaks that conversion for the name.
        /// </summary>
        ParallelButton = 33,

        /// <summary>
        /// A button that has the effect of clicking on the special navigation button "IndexItem".
        /// </summary>
        IndexItemButton = 34,
      
        /// <summary>
        /// Members from here on have no summary. Their numbers must stay in the same order, because
        /// code may save or compare them by value.
        /// </summary>
        GroupErrorText = 35,
        PageErrorText = 36,
        GroupSuppressButton = 37,
        PageSuppressButton = 38,
        AudioControl = 39,
        VideoControl = 40,
        TableControl = 41,
        TableRowControl = 42,
        InvolvedFieldsControl = 43,
        GroupInvolvedFieldsControl = 44,
        PageInvolvedFieldsControl = 45,
    }
}
