/*
 * Exposes a settable TextDefinition for definitions that carry text.
 */
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    public interface ITextDefinition
    {
        TextDefinition Text { get; set; }
    }
}
