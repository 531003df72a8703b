/*
 * Lists the kinds of data a render object can bind to; IDataObject.Kind and
 * IBindToDataObject.DataKind both report one of these values, with None among them.
 */
namespace PritaNor.Blaise.Layout.RenderInformation
{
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
        Role
    }
}
