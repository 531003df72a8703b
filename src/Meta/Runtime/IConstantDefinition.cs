namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Expressions;

    /// <summary>
    /// Constant definition
    /// </summary>
    public interface IConstantDefinition : IObjectDefinition, IObjectInformation
    {
        /// <summary>
        /// Ctonstant expression
        /// </summary>
        IConstantExpression Expression { get; }
    }
}
