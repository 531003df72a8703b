/*
 * Gives implementers a readable and writable object reference.
 */
using PritaNor.Blaise.Layout.RenderDefinition;

namespace PritaNor.Blaise.Layout.Controls
{
    public interface IHaveObjectReference
    {
        ObjectReference Reference { get; set; }
    }
}
