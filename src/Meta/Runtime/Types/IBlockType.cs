/*
 * A block type that is also a route path scope and an object scope, and it has its own texts.
 */
using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IBlockType : IBaseType, IRoutePathScope, IObjectScope
    {
        bool WasProcedure { get; }
        ITextCollection Texts { get; }
    }
}
