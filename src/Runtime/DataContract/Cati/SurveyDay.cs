/*
 * Read-side data contract for one survey day: its Date as an int, active and global flags, and the
 * Crew entries assigned to it.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class SurveyDay
    {
        [DataMember] public int Date { get; set; }

        [DataMember] public bool Active { get; set; }

        [DataMember] public bool Global { get; set; }

        [DataMember] public List<Crew> Crews { get; set; }
    }
}
