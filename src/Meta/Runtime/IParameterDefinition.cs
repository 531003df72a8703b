namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// The definition of a parameter of a procedure or block.
    /// </summary>
    public interface IParameterDefinition : ITypedObjectDefinition, IParameterInformation
    {
    }
}
