/*
 * Serializable dial-menu setting holding a single flag, SkipDialMenu.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public class DialMenu
    {
        [DataMember]
        public bool SkipDialMenu { get; set; }
    }
}
