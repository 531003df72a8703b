/*
 * Alien described by settable WCF service details: address, contract name, method name and
 * namespace.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface IWcfServiceAlien : IAlien
  {
    string Address
    {
      get;
      set;
    }
    string ContractName
    {
      get;
      set;
    }
    string MethodName
    {
      get;
      set;
    }
    string NameSpace
    {
      get;
      set;
    }
  }
}
