using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Represents all the "Blaise" Web controls.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/12")]
    public enum ControlKind3
    {
        /// <summary>
        /// This has the same members and order as ControlKind2 but a different contract namespace,
        /// so the two are distinct on the wire even though their values match one to one.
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
        IndexControl
    }
}
