using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Represents all the "Blaise" Web controls.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
    public enum ControlKind
    {
        /// <summary>
        /// Members serialize by name under this contract namespace, and their ordinals follow
        /// declaration order. Renaming or reordering breaks peers and any stored numeric values.
        /// Later lists are separate enums, so this one stays frozen.
        /// </summary>
        [EnumMember]
        Grid,
        [EnumMember]
        Panel,
        [EnumMember]
        ClassificationControl,
        [EnumMember]
        DateControl,
        [EnumMember]
        DropDownList,
        [EnumMember]
        LookupControl,
        [EnumMember]
        NumberTextBox,
        [EnumMember]
        StringTextBox,
        [EnumMember]
        TimeControl,
        [EnumMember]
        CategoryCheckBox,
        [EnumMember]
        CategoryRadioButton,
        [EnumMember]
        SpecialAnswerCheckBox,
        [EnumMember]
        SpecialAnswerRadioButton,
        [EnumMember]
        Response,
        [EnumMember]
        Text,
        [EnumMember]
        Button,
        [EnumMember]
        ImageControl,
        [EnumMember]
        LanguageSelector,
        [EnumMember]
        ParallelTabs,
        [EnumMember]
        HyperLink,
        [EnumMember]
        Ellipse,
        [EnumMember]
        Line,
        [EnumMember]
        Rectangle,
        [EnumMember]
        ErrorText,
        [EnumMember]
        CategoryButton,
        [EnumMember]
        SpecialAnswerButton,
        [EnumMember]
        SuppressButton
    }


}
