namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    public enum ObjectDefinitionKind
    {
        /// <summary>
        /// These are the definition kinds that templates can bind to.
        /// </summary>
        PageObjects,
        Datamodel,
        Category,
        SpecialAnswer,
        Field,
        TableGroup,
        RowGroup,
        OtherSpecifyGroup,
        OtherCategory,
        SectionGroup,
        Language,
        Parallel,
        FieldProperty,
        FieldPropertyCategory,
        Loop,
        Grid,
        OpenAnswer,
        CalculatedAnswer,
        Value,
        Route,
        RouteItem,
        ResponseControlDefinition,
        SuppressButton,
        FieldPropertyClassification,

        // The names 035 uses for the kinds above
        Page = PageObjects, PageObject = PageObjects,
        Group = TableGroup, Table = TableGroup, GroupExpressionReference = TableGroup,
        GroupRow = RowGroup, Row = RowGroup, RowGroupExpression = RowGroup,
        GroupOneRow = OtherSpecifyGroup, OtherSpecify = OtherSpecifyGroup, Other = OtherSpecifyGroup, Polymorphism = OtherSpecifyGroup,
        Section = SectionGroup, Block = SectionGroup, ClosedAnswer = Category, ValueSetMemberCategory = Category,
        LanguageTemplate = Language, ParallelTemplate = Parallel, BlockProperties = FieldProperty
    }
}
