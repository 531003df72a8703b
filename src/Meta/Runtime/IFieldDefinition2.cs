namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// The definition of a field that tells whether it was generated.
    /// </summary>
    public interface IFieldDefinition2 : IFieldDefinition
    {
        bool IsGenerated { get; }
    }
}
