using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Acts as the base clas for all references to a field.
    /// </summary>
    [XmlInclude(typeof(FieldReference))]
    [XmlInclude(typeof(ActiveFieldReference))]
    public abstract class BaseFieldReference : ObjectReference
    {
    }
}
