namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// The definition of a field.
    /// </summary>
    public interface IFieldDefinition : ITypedObjectDefinition, IFieldInformation
    {
        int ID { get; }
    }
}
