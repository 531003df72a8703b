/*
 * Lists the kinds of alien definition, and WcfService is its only member.
 */
namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
    public enum AlienKind
    {
        WcfService
    }
}
