namespace PritaNor.Blaise.Layout.Shared
{
    /// <summary>
    /// Only MasterPage has an explicit value. Every later member counts up from it, so inserting or
    /// reordering members changes the integer of every member after that point.
    /// </summary>
    public enum TemplateTarget
    {
        MasterPage = 0, 
        IntroPage, 
        ReceiptPage,
        ErrorPage,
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
        RowGroupColumnHeader

    }
}
