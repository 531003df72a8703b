namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// The definition of a check or signal.
    /// </summary>
    public interface ICheckDefinition : ITypedObjectDefinition, ICheckInformation, IObjectScope
    {
    }
}
