using PritaNor.Blaise.Meta.Runtime.Procedures;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Marks a prepared meta entity that carries global procedures.
    /// </summary>
    public interface IHasProcedures
    {
        /// <summary>
        /// Collection of global procedure definitions used within a prepared meta entity.
        /// </summary>
        IProcedureDefinitionCollection Procedures { get; }
    }
}
