namespace PritaNor.Blaise.Runtime.Data.ClientProxy
{
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Runtime.DataContract.Data;

    public enum DataServerVersion
    {
        Unknown,

        // what was available after the September 2014 release
        September2014,

        // what was available after the November 2015 release
        November2015,

        //what was available after the June 2016 release. This release introduces support for config modes
        June20126,

        // The names DataEntry.BusinessLogic gives them: no version known, the November 2015 mode actions, and the
        // service in this process, which has everything.
        Null = Unknown,
        Version2 = November2015,
        Direct = June20126
    };

    public static class VersionHelper
    {
        public static DataServerVersion
            GetServerVersion(VersionResponse versionResponse)
        {
            // A null response or CurrentVersion falls through to Unknown.
            if (versionResponse != null && versionResponse.CurrentVersion != null)
            {
                // Checks run newest first, and each later test relies on the earlier ones having
                // already returned for newer versions, so reordering them would misclassify.
                if (versionResponse.CurrentVersion.Year > 2016 ||
                    (versionResponse.CurrentVersion.Year == 2016 && versionResponse.CurrentVersion.Month >= 6))
                {
                    return DataServerVersion.June20126;
                }

                // Catches every remaining version from November of this year on.
                if (versionResponse.CurrentVersion.Year > 2015 ||
                    (versionResponse.CurrentVersion.Year == 2015 && versionResponse.CurrentVersion.Month >= 11))
                {
                    return DataServerVersion.November2015;
                }

                if (versionResponse.CurrentVersion.Year > 2014 ||
                    (versionResponse.CurrentVersion.Year == 2014 && versionResponse.CurrentVersion.Month >= 9))
                {
                    return DataServerVersion.September2014;
                }
            }

            return DataServerVersion.Unknown;
        }
    }
}
