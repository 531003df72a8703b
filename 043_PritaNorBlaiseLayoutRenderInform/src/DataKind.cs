namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// This tells which kind of data object a template binds to.
    /// </summary>
    public enum DataKind
    {
        Category,
        DataEntrySettingsInfo,
        Error,
        Field,
        LanguageInfo,
        LayoutSetInfo,
        LayoutSetGroupInfo,
        LayoutModelState,
        ParallelInfo,
        RenderState,
        SpecialAnswer,
        Group,
        FieldProperty,
        FieldPropertyCategory,
        Datamodel,
        Page,
        Section,
        ServerVariables,
        InvolvedField,
        None,
        Array,
        Direction,
        Result,
        Role,

        // The names 035, 036, 093 and 094 use for the kinds above
        DataField = Field, Data = Field, Question = Field, Answer = Field, MappedField = Field,
        SubFieldProperty = FieldProperty, BaseCategory = FieldPropertyCategory,
        State = LayoutModelState, DataValue = LayoutModelState, Common = LayoutModelState, Options = LayoutModelState, Composite = LayoutModelState,
        Parallel = ParallelInfo, Language = LanguageInfo, Route = Page, RenderStateDefinition = RenderState,
        DatamodelExpressionDefinition = Datamodel, Generic = Section
    }
}
