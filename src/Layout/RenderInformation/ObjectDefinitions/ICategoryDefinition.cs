using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    /// <summary>
    /// This is a category definition that is visible to expressions together with its owning field.
    /// </summary>
    public interface ICategoryDefinition : IObjectDefinition, IBaseCategoryDefinition
    {
        string FieldName { get; }

        /// <summary>
        /// Needed only for matching in expressions.
        /// </summary>
        IHasValueType GetParent();
    }
}
