/*
 * Implemented by controls that expose a font name property.
 */
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public interface IHasFont
    {
        FontNameProperty FontName { get; }
    }
}
