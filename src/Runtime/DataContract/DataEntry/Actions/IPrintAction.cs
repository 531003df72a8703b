namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Declared without explicit numbers, so the wire values follow member order; adding members
    /// anywhere but the end shifts them.
    /// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/06")]
    public enum PaperOrientation
    {
        [EnumMember]
        Portrait,

        [EnumMember]
        Landscape
    }

    /// <summary>
    /// Numbers follow declaration order here too, so new sizes belong at the end.
    /// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/06")]
    public enum PaperSize
    {
        [EnumMember]
        A4,

        [EnumMember]
        A3,

        [EnumMember]
        A5,

        [EnumMember]
        Letter,

        [EnumMember]
        Tabloid
    }

    /// <summary>
    /// AllPages is first, so it is the default a new print action gets when PageRange is left
    /// unset.
    /// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/06")]
    public enum PageRange
    {
        [EnumMember]
        AllPages,

        [EnumMember]
        CurrentPage
    }

    /// <summary>
    /// Represents a request from the client to the server to print the interview layout
    /// </summary>
    public interface IPrintAction : IBaseAction
    {
        /// <summary>
        /// Gets or sets the name of the LayoutSetGroup to use. Can be omitted for automatic selection.
        /// </summary>
        string LayoutSetGroup { get; set;}

        /// <summary>
        /// Gets or sets the name of the LayoutSet to use. Can be omitted for automatic selection.
        /// </summary>
        string LayoutSet { get; set; }

        /// <summary>
        /// Gets or sets the name of the language to use. Can be omitted for automatic selection.
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// Gets or sets the name of the style. Can be omitted for automatic selection.
        /// </summary>
        string Style { get; set; }

        /// <summary>
        /// Gets or sets the name of the data entry settings. Can be omitted for automatic selection.
        /// </summary>
        string DataEntrySettings { get; set; }

        /// <summary>
        /// Gets or sets the orientation of the paper
        /// </summary>
        PaperOrientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets the size of the paper
        /// </summary>
        PaperSize PaperSize { get; set; }

        /// <summary>
        /// Gets or sets whether to include the parallel for the keyparts
        /// </summary>
        bool IncludeKeyParallel { get; set; }

        /// <summary>
        /// Gets or sets whether to include the main parallel
        /// </summary>
        bool IncludeMainParallel { get; set; }

        /// <summary>
        /// Gets or sets whether to include the parallels
        /// </summary>
        bool IncludeParallels { get; set; }

        /// <summary>
        /// Gets or sets whether to only include the current parallel
        /// </summary>
        bool IncludeCurrentParallel { get; set; }

        /// <summary>
        /// Gets or sets which pages to include (all or only current)
        /// </summary>
        PageRange PageRange { get; set; }

        /// <summary>
        /// UI language that should be used
        /// </summary>
        string CultureID { get; set; }

        /// <summary>
        /// Gets or sets the filename to be used as output (can contain pathname information, full path preffered)
        /// </summary>
        string OutputFileName { get; set; }

        /// <summary>
        /// Gets or sets the message key (for pulling the Message from Globalization) displayed when printing finishes successfully
        /// </summary>
        string SuccessMessageKey { get; set; }
    }
}
