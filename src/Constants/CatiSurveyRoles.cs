namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines the roles that instruments may have when included in a CATI Package
    /// </summary>
    public static class CatiSurveyRoles
    {
        /// <summary>
        /// This instrument doesn't have a special role
        /// </summary>
        public const string NoRole = "";

        /// <summary>
        /// This instrument is meant to be used by the Dialer
        /// </summary>
        public const string DialRole = "Dial";

        /// <summary>
        /// This instrument is meant to be used for appointments (including
        /// the Answering Service)
        /// </summary>
        public const string AppointmentRole = "Appointment";

        /// <summary>
        /// This instrument is meant to be used for Final Nonresponse
        /// </summary>
        public const string NonResponseRole = "NonResponse";

        /// <summary>
        /// This instrument is meant to be used for the main questionnaire
        /// </summary>
        public const string Main = "Main";

        /// <summary>
        /// The enum has no explicit values, so None is 0 and Main is 4. Reordering the members
        /// changes any stored numeric value. None matches the NoRole string, which is empty.
        /// </summary>
        public enum CatiRole
        {
            None,
            Dial,
            Appointment,
            NonResponse,
            Main
        };

    }
}
