/*
 * Reports which ObjectDefinitionKind a definition is, as OtherCategoryDefinition overrides it.
 */
namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    public interface IObjectDefinition
    {
        ObjectDefinitionKind Kind { get; }
    }
}
