/*
 * The else part of an if statement, holding its statements together with plain texts and role
 * texts.
 */
using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface IElseBranch
    {
        IStatementCollection Statements { get; }
        ITextCollection      Texts      { get; }
        IRoleTextsCollection RoleTexts  { get; }
    }
}
