/*
 * A type name that refers to a user type within a named datamodel.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
   public interface IExternalTypeName : IBaseTypeName
    {
        string DatamodelName { get; }
        IUserTypeName TypeName { get; }
    }
}
