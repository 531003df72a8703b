namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines the server statuses
    /// </summary>
    public static class ServerStatus
    {
        /// <summary>
        /// The values are set once, when the type is first touched. After that, code outside this
        /// class cannot change them because the setters are private.
        /// </summary>
        static ServerStatus()
        {
            Active = "Active";
            Broken = "Broken";
            Unreachable = "Unreachable";
            // Unlike the other statuses, this value contains a space, so a comparison against a
            // single-word token will not match it.
            PortMismatch = "Port mismatch";
            Inactive = "Inactive";
        }

        /// <summary>
        /// Available for work
        /// </summary>
        public static string Active
        {
            get;
            private set;
        }

        /// <summary>
        /// In use but not working correctly
        /// </summary>
        public static string Broken
        {
            get;
            private set;
        }

        /// <summary>
        /// Could not be contacted
        /// </summary>
        public static string Unreachable
        {
            get;
            private set;
        }

        /// <summary>
        /// Configured to different port
        /// </summary>
        public static string PortMismatch
        {
            get;
            private set;
        }

        /// <summary>
        /// Not in use
        /// </summary>
        public static string Inactive
        {
            get;
            private set;
        }
    }
}
