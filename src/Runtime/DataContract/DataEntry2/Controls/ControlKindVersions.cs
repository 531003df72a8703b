using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Represents all the "Blaise" Web controls.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2015/11")]
    public enum ControlKind201511
    {
        /// <summary>
        /// This version extends ControlKind4 by appending the audio, video, group and page error
        /// text, and suppress kinds. The prefix must stay identical so values convert between
        /// versions by ordinal or name.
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
        /// These three members are the same ones ControlKind4 ended with, in the same positions.
        /// </summary>
        [EnumMember]
        LanguageButton,
        [EnumMember]
        ParallelButton,
        [EnumMember]
        IndexItemButton,
        /// <summary>
        /// The members from here on are new in this version, appended only.
        /// </summary>
        [EnumMember]
        GroupErrorText,
        [EnumMember]
        PageErrorText,
        [EnumMember]
        GroupSuppressButton,
        [EnumMember]
        PageSuppressButton,
        [EnumMember]
        AudioControl,
        [EnumMember]
        VideoControl
    }

    /// <summary>
    /// This repeats ControlKind201511 exactly and appends the two table kinds under a new contract
    /// namespace, so older peers never receive values they cannot read.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/03")]
    public enum ControlKind201603
    {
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
        [EnumMember]
        LanguageButton,
        [EnumMember]
        ParallelButton,
        [EnumMember]
        IndexItemButton,
        [EnumMember]
        GroupErrorText,
        [EnumMember]
        PageErrorText,
        [EnumMember]
        GroupSuppressButton,
        [EnumMember]
        PageSuppressButton,
        [EnumMember]
        AudioControl,
        [EnumMember]
        VideoControl,
        /// <summary>
        /// These table kinds exist only in this version and later ones. Converting them down to an
        /// older enum has no matching member.
        /// </summary>
        [EnumMember]
        TableControl,
        [EnumMember]
        TableRowControl
    }

    /// <summary>
    /// This repeats ControlKind201603 and appends the three involved-fields kinds. It pairs with
    /// the ShortcutDefinition201606 contract version.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/06")]
    public enum ControlKind201606
    {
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
        [EnumMember]
        LanguageButton,
        [EnumMember]
        ParallelButton,
        [EnumMember]
        IndexItemButton,
        [EnumMember]
        GroupErrorText,
        [EnumMember]
        PageErrorText,
        [EnumMember]
        GroupSuppressButton,
        [EnumMember]
        PageSuppressButton,
        [EnumMember]
        AudioControl,
        [EnumMember]
        VideoControl,
        [EnumMember]
        TableControl,
        [EnumMember]
        TableRowControl,
        /// <summary>
        /// These are appended last, so every ordinal shared with ControlKind201603 is unchanged.
        /// </summary>
        [EnumMember]
        InvolvedFieldsControl,
        [EnumMember]
        GroupInvolvedFieldsControl,
        [EnumMember]
        PageInvolvedFieldsControl
    }

}
