using System;

namespace PritaNor.Blaise.Runtime.Configuration.DataLayer
{
	/// <summary>
	/// Represents a single instrument configuration
	/// </summary>
	public class Configuration : IInstrumentConfigurationInfo
	{
        /// <summary>
        /// Gets or sets instrument name.
        /// </summary>
        /// <value>
        /// The instrument name.
        /// </value>
        public virtual string InstrumentName { get; set; }

	    /// <summary>
	    /// Gets or sets instrument id.
	    /// </summary>
	    /// <value>
	    /// The instrument id.
	    /// </value>
        public virtual string InstrumentId { get; set; }

	    /// <summary>
	    /// Gets or sets server park name.
	    /// </summary>
	    /// <value>
	    /// The server park name.
	    /// </value>
        public virtual string ServerParkName { get; set; }

	    /// <summary>
	    /// Gets or sets start page name.
	    /// </summary>
	    /// <value>
	    /// The start page name.
	    /// </value>
	    private string _startPageName;
        /// <summary>
        /// An empty or null start page reads back as "-", so a value written as "" is never
        /// returned as "".
        /// </summary>
        public virtual string StartPageName 
        { 
            get
            {
                if (!String.IsNullOrEmpty(_startPageName))
                    return _startPageName;

                // This placeholder is what gets stored on insert or update when no start page was
                // set.
                return "-";
            }
            set
            {
                _startPageName = value;
            }
        }

	    /// <summary>
	    /// Gets or sets survey root.
	    /// </summary>
	    /// <value>
	    /// The survey root.
	    /// </value>
        public virtual string SurveyRoot { get; set; }

	    /// <summary>
	    /// Gets or sets content.
	    /// </summary>
	    /// <value>
	    /// The content.
	    /// </value>
        public virtual string Content { get; set; }
    }
}
