namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Represents a Blaise child within a block, that is reference that must be 
    /// prefixed with a parent reference.
    /// </summary>
    public interface IBlockChildExpression : INameExpression
    {
        /// <summary>
        /// The reference that is resolved within the parent.
        /// </summary>
        ILocalNameExpression Child { get;}

        /// <summary>
        /// The parent reference that must prefix the child.
        /// </summary>
        INameExpression Parent { get;}
    }
}
