using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Rules
{
    /// <summary>
    /// Where a field or section stands on the route; the names are those of the engine's route
    /// status, so the two convert by name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public enum RouteStatus
    {
        [EnumMember] Ask,
        [EnumMember] Show,
        [EnumMember] Keep,
        [EnumMember] OffRoute
    }
}
