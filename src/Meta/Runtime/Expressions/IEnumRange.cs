using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// A range of enumeration codes.
    /// </summary>
    public interface IEnumRange : IRange<int>, IMetaEntityItem
    {
    }
}
