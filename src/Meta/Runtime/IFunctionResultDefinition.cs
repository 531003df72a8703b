namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// The definition of the result of a function.
    /// </summary>
    public interface IFunctionResultDefinition : ITypedObjectDefinition
    {
    }
}
