namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// The definition that owns the main data: its objects, statements and procedures.
    /// </summary>
    public interface IMainDataOwnerDefinition : IObjectScope, IHasProcedures
    {
    }
}
