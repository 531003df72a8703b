
/*
 * A type built from members, where the member type is given as a type name.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IComposedType : IBaseType
    {
        IBaseTypeName MemberType { get; }
    }
}
