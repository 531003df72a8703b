namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    /// <summary>
    /// Interface for classes wanting a binding to an ObjectDefinition.
    /// </summary>
    public interface IBindToObjectDefinition
    {
        /// <summary>Set the actual ObjectDefinition.</summary>
        ObjectDefinition Definition { set; }

        /// <summary>Return <c>true</c> if the specified Kind is one of the kinds
        /// that may be used with an implementing class.</summary>
        bool Supports(ObjectDefinitionKind kind);
    }
}
