/*
 * Says whether a groupable item is a group or a block field.
 */
namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    public enum ObjectStructure
    {
        Group,
        BlockField,
    }
}
