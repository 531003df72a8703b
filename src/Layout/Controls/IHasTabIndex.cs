/*
 * Implemented by controls that expose an integer tab index property.
 */
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public interface IHasTabIndex
    {
        Property<int> TabIndex { get; }
    }
}
