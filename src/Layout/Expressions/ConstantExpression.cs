namespace PritaNor.Blaise.Layout.Expressions
{
    using System.Text;

    /// <summary>
    ///   The constant expression.
    /// </summary>
    public abstract class ConstantExpression : Expression
    {
        #region Public Methods

        /// <summary>
        ///   The get value.
        /// </summary>
        /// <returns> The <see cref="object" /> . </returns>
        public abstract object GetValue();

        /// <summary>
        /// The add string.
        /// </summary>
        /// <param name="builder">
        /// The builder. 
        /// </param>
        internal abstract void AddString(StringBuilder builder);

        #endregion

        #region Methods

        /// <summary>
        /// The add string.
        /// </summary>
        /// <param name="builder">
        /// The builder. 
        /// </param>
        /// <param name="position">
        /// The position. 
        /// </param>
        /// <param name="operatorPrecedence">
        /// The operator Precedence. 
        /// </param>
        internal override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            // Constants print the same wherever they appear, so position and precedence are
            // dropped.
            this.AddString(builder);
        }

        #endregion
    }
}
