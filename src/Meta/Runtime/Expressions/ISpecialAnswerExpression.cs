/*
 * An expression that carries a special answer, held as a string.
 */
namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public interface ISpecialAnswerExpression :  IExpression
    {
        string SpecialAnswer { get; }
    }
}
