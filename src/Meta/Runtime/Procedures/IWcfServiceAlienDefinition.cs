/*
 * An alien definition for a WCF service, giving the address, the contract name, the method name
 * and the namespace as strings.
 */
namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
    public interface IWcfServiceAlienDefinition : IAlienDefinition
    {
        string Address { get; }
        string ContractName { get; }
        string MethodName { get; }
        string NameSpace { get; }
    }
}
