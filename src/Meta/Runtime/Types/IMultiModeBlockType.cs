namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// A block type whose route paths can differ by mode.
    /// </summary>
    public interface IMultiModeBlockType : IBlockType, IMultiModeRoutePathScope
    {
    }
}
