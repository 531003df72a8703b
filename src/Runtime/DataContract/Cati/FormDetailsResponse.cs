/*
 * Response that adds nothing to CatiResponse2, so only its Result is serialized.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/03")]
    public class FormDetailsResponse :
        CatiResponse2
    {

    }
}
