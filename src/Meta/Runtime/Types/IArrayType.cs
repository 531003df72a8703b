
/*
 * A composed type for arrays that adds the type name used for the index.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IArrayType : IComposedType, IBaseType
    {
        IBaseTypeName IndexType { get; }
    }
}
