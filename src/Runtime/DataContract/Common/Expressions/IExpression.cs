/*
 * Declares version-neutral views of the expression contracts. Every node implements IExpression,
 * and nodes that name something extend INameExpression. Child nodes are reached through Get
 * methods that return these interfaces, so a reader can walk a tree from any contract version by
 * type tests alone.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.Common.Expressions
{
    /// <summary>
    /// Any expression of any contract version; readers test for the interfaces below.
    /// </summary>
    public interface IExpression
    {
    }

    public interface INameExpression : IExpression
    {
    }

    public interface IAtomicNameExpression : INameExpression
    {
        string Name { get; set; }
    }

    public interface IComposedNameExpression : INameExpression
    {
        string Child { get; set; }
        /// <summary>
        /// Returns the name left of the dot, which may itself be composed.
        /// </summary>
        INameExpression GetParent();
    }

    public interface IMethodCallExpression : INameExpression
    {
        string MethodName { get; set; }
        INameExpression GetObjectName();
        IEnumerable<IExpression> GetArguments();
    }

    /// <summary>
    /// Only the 2016/06 contracts carry indexed names.
    /// </summary>
    public interface IIndexedNameExpression : INameExpression
    {
        INameExpression GetCollection();
        IExpression GetIndex();
    }

    public interface IAppliedFunctionExpression : IExpression
    {
        string FunctionName { get; set; }
        IEnumerable<IExpression> GetArguments();
    }

    public interface IStringConstantExpression : IExpression
    {
        string Value { get; set; }
    }

    public interface IIntegerConstantExpression : IExpression
    {
        int Value { get; set; }
    }

    public interface IBooleanConstantExpression : IExpression
    {
        bool Value { get; set; }
    }

    public interface IEnumerationConstantExpression : IExpression
    {
        /// <summary>
        /// Carries both the category's name and its number.
        /// </summary>
        string Name { get; set; }
        int Value { get; set; }
    }

    public interface IConditionalExpression : IExpression
    {
        /// <summary>
        /// Each branch is itself an expression, so conditionals can nest.
        /// </summary>
        IExpression GetCondition();
        IExpression GetThenValue();
        IExpression GetElseValue();
    }
}
