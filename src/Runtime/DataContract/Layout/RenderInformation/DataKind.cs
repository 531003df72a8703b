using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.RenderInformation
{
    /// <summary>
    /// The kind of a render-information data object as it travels to a client. DataContractConverter
    /// maps the layout's DataKind onto it by number, so the members keep the layout's order.
    /// </summary>
    [DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
    public enum DataKind
    {
        [EnumMember] Category,
        [EnumMember] DataEntrySettingsInfo,
        [EnumMember] Error,
        [EnumMember] Field,
        [EnumMember] LanguageInfo,
        [EnumMember] LayoutSetInfo,
        [EnumMember] LayoutSetGroupInfo,
        [EnumMember] LayoutModelState,
        [EnumMember] ParallelInfo,
        [EnumMember] RenderState,
        [EnumMember] SpecialAnswer,
        [EnumMember] Group,
        [EnumMember] FieldProperty,
        [EnumMember] FieldPropertyCategory,
        [EnumMember] Datamodel,
        [EnumMember] Page,
        [EnumMember] Section,
        [EnumMember] ServerVariables,
        [EnumMember] InvolvedField,
        [EnumMember] None,
        [EnumMember] Array,
        [EnumMember] Direction,
        [EnumMember] Result,
        [EnumMember] Role
    }
}
