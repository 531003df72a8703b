using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Represents all the "Blaise" Web controls.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/03")]
    public enum ControlKind4
    {
        /// <summary>
        /// This is ControlKind3 plus LanguageButton, ParallelButton and IndexItemButton appended at
        /// the end. ControlKind201511 in turn starts with this exact list.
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
        SuppressButton,
        [EnumMember]
        SetTextBox,
        [EnumMember]
        EnumerationTextBox,
        [EnumMember]
        NumberSlider,
        [EnumMember]
        LookupTextBox,
        [EnumMember]
        IndexControl,
        /// <summary>
        /// These three are appended after IndexControl, keeping all ControlKind3 ordinals intact.
        /// </summary>
        [EnumMember]
        LanguageButton,
        [EnumMember]
        ParallelButton,
        [EnumMember]
        IndexItemButton
    }
}
