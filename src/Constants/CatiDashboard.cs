/*
 * Names the client id, the session keys and the filter cookie under which the CATI dashboard
 * stores its state, plus the page-size limits.
 */
namespace PritaNor.Blaise.Constants
{
    public class CatiDashboard
    {

        public const string CatiDashboardClientId = "Runtime.Cati.Dashboard";

        public const string SessionCatiServer = "CATI.Server";
        public const string SessionCatiPort = "CATI.Port";
        public const string SessionCatiServerPark = "CATI.ServerPark";
        public const string SessionCatiTimeZoneId = "CATI.TimeZoneId";
        public const string SessionCatiDefaultPageSize = "CATI.DefaultPageSize";

        public const string SessionTokens = "CATI.Tokens";

        public const string SessionSelectedInstrument = "CATI.SelectedInstrument";

        public const string CookieFilters = "Cati.Dashboard.Filters";

        /// <summary>
        /// The default of 20 lies inside the 1 to 1000 range set by the next two constants.
        /// </summary>
        public const int DefaultPageSize = 20;
        public const int MinPageSize = 1;
        public const int MaxPageSize = 1000;
    }
}
