/*
 * Names the kinds of definition object the render model tells apart; a definition reports its own
 * kind through an overridden Kind property.
 */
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
        /// <summary>
        /// OtherCategoryDefinition returns this kind for a category that is paired with its own
        /// "other, specify" field.
        /// </summary>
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
    }
}
