namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Provides access to information on the help
    /// </summary>
    public static class Help
    {
        /// <summary>
        /// The suggested file name for the Blaise help file
        /// </summary>
        public const string HelpFileName = "Blaise.chm";

        /// <summary>
        /// The topic to show if the requested topic could not be found.
        /// </summary>
        public const string NotFoundTopic = "user_interface.htm";

        /// <summary>
        /// The product website
        /// </summary>
        public const string Website = "http://www.survey-software.example";
    }
}
