using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Control bound to a field by name.
    /// </summary>
    public interface IHasFieldReference : IBindToObjectDefinition
    {
        Property<string> FieldReference { get; }
        /// <summary>
        /// gets the binding name, this is the name of tha assigned value the control must use
        /// </summary>
        string GetFieldReference();
    }
}
