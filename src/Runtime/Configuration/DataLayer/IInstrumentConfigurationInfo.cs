namespace PritaNor.Blaise.Runtime.Configuration.DataLayer
{
	/// <summary>
	/// Only the start page, survey root and content can be set through this interface; name, id and
	/// server park are read-only.
	/// </summary>
	public interface IInstrumentConfigurationInfo
	{
        /// <summary>
        /// Gets the instrument name.
        /// </summary>
        /// <value>
        /// The instrument name.
        /// </value>
        string InstrumentName { get; }

	    /// <summary>
	    /// Gets the instrument id.
	    /// </summary>
	    /// <value>
	    /// The instrument id.
	    /// </value>
        string InstrumentId { get; }

	    /// <summary>
	    /// Gets the server park name.
	    /// </summary>
	    /// <value>
	    /// The server park name.
	    /// </value>
        string ServerParkName { get; }

	    /// <summary>
	    /// Gets or sets the start page name.
	    /// </summary>
	    /// <value>
	    /// The start page name.
	    /// </value>
        string StartPageName { get; set; }

	    /// <summary>
	    /// Gets or sets the survey root.
	    /// </summary>
	    /// <value>
	    /// The survey root.
	    /// </value>
        string SurveyRoot { get; set; }

	    /// <summary>
	    /// Gets or sets the content.
	    /// </summary>
	    /// <value>
	    /// The content.
	    /// </value>
        string Content { get; set; }
    }
}
