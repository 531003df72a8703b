namespace PritaNor.Blaise.Runtime.Cati.ClientProxy
{
    using PritaNor.Blaise.Runtime.DataContract.Common.State;

    /// <summary>
    /// Used to determine which Blaise version is under test.
    /// </summary>
    public static class VersionHelper
    {

        /// <summary>
        /// Returns the version of the Blaise server under test.
        /// </summary>
        public static CatiServerVersion GetServerVersion(VersionResponse versionResponse)
        {
            // A null response or a null CurrentVersion yields Unknown instead of throwing.
            if (versionResponse != null && versionResponse.CurrentVersion != null)
            {
                // The newest release is checked first. Every 2016.06 server also satisfies
                // IsAtLeast(2016, 3), so reversing these checks would report June servers as
                // March.
                if (versionResponse.IsAtLeast(2016, 6)) { return CatiServerVersion.June2016; }
                if (versionResponse.IsAtLeast(2016, 3)) { return CatiServerVersion.March2016; }
            }
            // Anything older than 2016.03 falls through to Unknown.
            return CatiServerVersion.Unknown;
        }

    }

    /// <summary>
    /// The version of the Interview Server being targeted by the Surevy Handler service proxy.
    /// </summary>
    public enum CatiServerVersion
    {
        March2016,
        June2016,
        Unknown,
        // the CATI service in this process (DataEntry.BusinessLogic's ProxyManager)
        Direct
    }

}
