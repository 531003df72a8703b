/*
 * Maps the version reported by the session server to a SessionServerVersion value by its year and
 * month.
 */
using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientHelper;
using PritaNor.Blaise.Shared.ServiceModelEx;

namespace PritaNor.Blaise.Runtime.Session.ClientProxy
{
    /// <summary>
    /// Single is never produced by GetServerVersion.
    /// </summary>
    public enum SessionServerVersion
    {
        Unknown,
        June2015,
        November2015,
        March2016,
        // the session service runs in-process on this machine (RouteEngineFacade's ProxyManager)
        Single
    }

    public static class VersionHelper
    {
        /// <summary>
        /// Examples: 2015/6 gives June2015, 2015/11 or 2015/12 gives November2015, and any month of
        /// 2016 or later gives March2016.
        /// </summary>
        public static SessionServerVersion GetServerVersion(VersionResponse versionResponse)
        {
          
            if (versionResponse != null && versionResponse.CurrentVersion != null)
            {
                if (versionResponse.CurrentVersion.Year == 2015 && versionResponse.CurrentVersion.Month == 6)
                {
                    return SessionServerVersion.June2015;
                }

                if (versionResponse.CurrentVersion.Year == 2015 && versionResponse.CurrentVersion.Month >= 11)
                {
                    return SessionServerVersion.November2015;
                }
                if (versionResponse.CurrentVersion.Year >= 2016)
                {
                    return SessionServerVersion.March2016;
                }
            }
            // Reached for a null response or version, 2015 months 7 to 10, and any year before
            // 2015.
            return SessionServerVersion.Unknown;
        }
    }
}
