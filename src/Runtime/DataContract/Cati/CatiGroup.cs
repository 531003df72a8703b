/*
 * Serializable Cati group identified only by its Name string, as listed in CatiGroupClaim.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/03")]
    public class CatiGroup
    {
        #region Public Properties

        [DataMember]
        public string Name { get; set; }

        #endregion
    }
}
