using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime.Expressions 
{
    /// <summary>
    /// The condition of a check
    /// </summary>
    public interface ICondition
    {
        /// <summary>
        /// The contained expression of the condition
        /// </summary>
        IExpression Expression { get; }

        /// <summary>
        /// Names of objects involved in the condition
        /// </summary>
        INameExpressionCollection Involving { get; }

        /// <summary>
        /// Texts of the condition.
        /// </summary>
        ITextCollection Texts { get; }
        /// <summary>
        /// Role texts of the condition.
        /// </summary>
        IRoleTextsCollection RoleTexts { get; }
    }
}
