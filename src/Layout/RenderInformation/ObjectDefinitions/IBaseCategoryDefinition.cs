/*
 * Adds a numeric code and a name to the role-text access shared by category definitions.
 */
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    public interface IBaseCategoryDefinition : IHasRoleTextDefinitions
    {
        int Code { get; }
        string Name { get; }
    }
}
