using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Defintion of a parallel
    /// </summary>
    public interface IParallelDefinition
    {
        /// <summary>
        /// Name of the IParallelDefinition
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Field name expression of the IParallelDefinition
        /// </summary>
        INameExpression FieldName { get; }

        /// <summary>
        /// Role texts of the IParallelDefinition
        /// </summary>
        IRoleTextsCollection RoleTexts { get; }
    }
}
