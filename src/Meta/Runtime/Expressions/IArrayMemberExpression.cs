using System;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Represents a expression used as an index for an  array.
    /// </summary>
    public interface IArrayMemberExpression : ILocalNameExpression
    {   
        /// <summary>
        /// Specifies the expression to be used as array index.
        /// </summary>
        IExpression Index { get;}

        /// <summary>
        /// Specifies the array from which to create an array element.
        /// </summary>
        ILocalNameExpression Array {get;}


    }
}
