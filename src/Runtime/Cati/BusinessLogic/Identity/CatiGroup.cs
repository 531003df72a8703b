/*
 * A plain named group, the in-memory form that the claim classes hand out.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity
{
    public class CatiGroup : ICatiGroup
    {
        public string Name { get; set; }
    }
}
