using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents a print action.
    /// </summary>
    public interface IPrintAction
    {
        /// <summary>
        /// Gets or sets the layout set group name for the layout set group to be printed.
        /// </summary>
        string LayoutSetGroup { get; set; }

        /// <summary>
        /// Gets or sets the name of the layout set to be printed. Layout set will over-rule layout set group, when both are provided.
        /// </summary>
        string LayoutSet { get; set; }

        /// <summary>
        /// Gets or sets the name of the language to be used in the printout.
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// Gets or sets the name of the style group to be used in the printout.
        /// </summary>
        string Style { get; set; }

        /// <summary>
        /// Gets or sets the name of the data entry settings set to be used in the printout.
        /// </summary>
        string DataEntrySettings { get; set; }

        /// <summary>
        /// Gets or sets the enumeration of all possible paper orientations.
        /// </summary>
        PaperOrientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets the enumeration of all possible paper sizes.
        /// </summary>
        PaperSize PaperSize { get; set; }

        /// <summary>
        /// Gets or sets whether parallel blocks marked with key should be included in the printout or not.
        /// </summary>
        bool IncludeKeyParallel { get; set; }

        /// <summary>
        /// Gets or sets whether parallel blocks marked with main should be included in the printout or not.
        /// </summary>
        bool IncludeMainParallel { get; set; }

        /// <summary>
        /// Gets or sets whether all parallel blocks should be included in the printout or not.
        /// </summary>
        bool IncludeParallels { get; set; }

        /// <summary>
        /// Gets or sets whether current parallel blocks should be included in the printout or not.
        /// </summary>
        bool IncludeCurrentParallel { get; set; }

        /// <summary>
        /// Gets or sets the value of the Page range settings.
        /// </summary>
        PageRange PageRange { get; set; }

        /// <summary>
        /// Gets or sets the name of the optional output file. This only applies to client side printing.
        /// </summary>
        string OutputFileName { get; set; }

        /// <summary>
        /// Gets or sets the localization key of the optional message to be displayed when the printing event is successful.
        /// </summary>
        string SuccessMessageKey { get; set; }
    }
}
