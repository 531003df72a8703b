/*
 * Unversioned response that adds no members to CatiResponse, so only the base's data is sent.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespace)]
    public class VoidResponse : CatiResponse
    {

    }
}
