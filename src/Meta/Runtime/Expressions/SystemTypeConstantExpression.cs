namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// Base class for a constant expression with a 'system type'.
    /// </summary>
    /// <typeparam name="T">System type</typeparam>
    public abstract class SystemTypeConstantExpression<T> : TypedConstantExpression<T>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SystemTypeConstantExpression class.
        /// </summary>
        protected SystemTypeConstantExpression()
        {
        }

        /// <summary>
        /// Initializes a new instance of the SystemTypeConstantExpression class.
        /// </summary>
        /// <param name="value">Value of expression equa to T</param>
        protected SystemTypeConstantExpression(T value)
            : base(value)
        {
        }
        #endregion

        #region  IExpression Members

        /// <summary>
        /// Gets the fully qualified type name of this instance.
        /// </summary>
        public override IBaseTypeName TypeName
        {
            get
            {
                // Builds a new type name on every call from this constant's TypeStructure, so
                // callers never share one instance.
                return new SystemTypeName(TypeStructure);
            }
        }

        #endregion

    }
}
