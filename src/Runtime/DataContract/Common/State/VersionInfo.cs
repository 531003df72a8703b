using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.State
{
    /// <summary>
    /// A contract version, named by the year and month it came out.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class VersionInfo
    {
        [DataMember]
        public int Year { get; set; }

        [DataMember]
        public int Month { get; set; }
    }
}
