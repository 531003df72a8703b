/*
 * Names a key and gives the name expressions of the fields that supply that key's start values.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface IKeyAssignment
    {
        string                  KeyName { get; }
        INameExpressionCollection StartValueFields { get; }
    }
}
