using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Declaration
    /// </summary>
    public interface IAtomicNameExpression : ILocalNameExpression
    {
        /// <summary>
        /// The name of the referenced object.
        /// </summary>
        string Name { get;}

        /// <summary>
        /// The definition object
        /// </summary>
        IObjectDefinition Definition { get;}        
    }
}
