/*
 * Names layout template targets as one plain enum without the Flags attribute, so each value picks
 * a single target and values are not meant to be combined bitwise.
 */
namespace PritaNor.Blaise.Layout.Shared
{
    /// <summary>
    /// Only MasterPage has an explicit value. Every later member counts up from it, so inserting or
    /// reordering members changes the integer of every member after that point.
    /// </summary>
    public enum TemplateTarget
    {
        /// <summary>
        /// Zero is MasterPage, so an unset TemplateTarget field reads as MasterPage rather than
        /// None.
        /// </summary>
        MasterPage = 0, 
        IntroPage, 
        ReceiptPage,
        ErrorPage,
        /// <summary>
        /// FieldPane is 4 here but 2 in TemplateFilter, so casting between the two enums by integer
        /// does not keep the same name.
        /// </summary>
        FieldPane,
        DataValue, 
        Category,
        SpecialAnswer,
        ResponseValue,
        Table,
        Row,
        RowHeader,
        FieldRowHeader,
        OtherSpecifyRowHeader,
        ColumnHeader,
        OtherSpecifyColumnHeader,
        CategoryColumnHeader,
        SpecialAnswerColumnHeader,
        OtherCategoryColumnHeader,
        OtherSpecify,
        OtherCategory,
        Section,
        AbortPage,
        CustomPage, 
        Language, 
        Parallel,
        IndexItem,
        FieldProperty,
        FieldPropertyCategory,
        RowGroupColumnHeader,
        /// <summary>
        /// This list continues the count, so AbortResource is 30. None falls 43rd in it, giving 72,
        /// not zero.
        /// </summary>
        AbortResource, AbortedTemplate, AnswerListControl, AnswerListEditorControl, BlaiseCalendar, BlaiseCodeLayout, BlaiseCodes, BlaisePlayPlanTimeBox, BlaiseSimpleDynamicGrid, BlaiseSimpleListBox, BlaiseSimpleRosterGrid, BlaiseSimpleRosterSingleGrid, BlaiseSuggestValue, BlockAnswerCategory, BlockCategory, BoundFieldOrSummary, BoundFieldProperty, CategoryText, CheckBoxControl, ContainerControl, Currency, DataValueControl, DateControl, DropDownControl, End, EndSessionPage, EnumerationCategory, EnumerationColumnHeaderTemplates, EnumerationRowTemplates, FieldPropertiesControl, FieldPropertyAnswerListControl, Header, ImageControl, IndexControl, InitialTemplate, IntegerCategory, Intro, LabelControl, LanguagesControl, ListBoxControl, Menu, MultilineAnswerListControl, None, OtherSpecifySpecialAnswer, ParallelsControl, Question, QuestionText, RadioButtonControl, RadioButtonList, RealCategory, Realtime, ReceiptTemplate, ResponseValueControl, SelectCollectControl, SpecialAnswerText, StackPanelControl, StringCategory, TableAnswerCategory, TableCategory, TableRowTemplates, TableSpecialAnswer, TextBoxControl, TextBoxDropDownControl, TimeControl, VectorGraphicControl,
        /// <summary>
        /// The 65 names before it end at 94, so Error is 95.
        /// </summary>
        Error

    }
}
