using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Represents all the "Blaise" Web controls.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/09")]
    public enum ControlKind2
    {
        /// <summary>
        /// This version starts with the same members in the same order as ControlKind, so shared
        /// ordinals match, and it appends five new kinds. New kinds belong in a new versioned enum,
        /// not here.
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
        /// <summary>
        /// These five members are appended after SuppressButton so every earlier member keeps its
        /// ordinal.
        /// </summary>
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
