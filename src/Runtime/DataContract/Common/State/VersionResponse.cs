using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.State
{
    /// <summary>
    /// The contract versions a service speaks: its own and the oldest it still serves.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class VersionResponse
    {
        [DataMember]
        public VersionInfo CurrentVersion { get; set; }

        [DataMember]
        public VersionInfo MinimumVersion { get; set; }

        /// <summary>
        /// True when the service's own version is the given year and month or later.
        /// </summary>
        public bool IsAtLeast(int year, int month)
        {
            return CurrentVersion != null && (CurrentVersion.Year > year || (CurrentVersion.Year == year && CurrentVersion.Month >= month));
        }
    }
}
