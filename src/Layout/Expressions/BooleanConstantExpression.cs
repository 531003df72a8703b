namespace PritaNor.Blaise.Layout.Expressions
{
    using System;
    using System.Text;
    using System.Xml.Serialization;

    /// <summary>
    ///   The boolean constant expression.
    /// </summary>
    public class BooleanConstantExpression : ConstantExpression
    {
        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="BooleanConstantExpression" /> class.
        /// </summary>
        public BooleanConstantExpression()
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="BooleanConstantExpression" /> class.
        /// </summary>
        /// <param name="value"> The value. </param>
        public BooleanConstantExpression(bool value)
        {
            // Value defaults to false when built by the parameterless constructor, which XML
            // deserialisation uses.
            this.Value = value;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets or sets the value.
        /// </summary>
        [XmlAttribute]
        public bool Value { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// The try eval.
        /// </summary>
        /// <param name="context">
        /// The context. 
        /// </param>
        /// <param name="propertyEvaluator">
        /// The property Evaluator. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        /// <param name="message">
        /// The message. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public override bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, out object result, out string message)
        {
            // Never fails, and ignores the context and property evaluator.
            result = this.Value;
            message = null;
            return true;
        }

        /// <summary>
        /// The is valid.
        /// </summary>
        /// <param name="context">
        /// The context. 
        /// </param>
        /// <param name="propertyEvaluator">
        /// The property Evaluator. 
        /// </param>
        /// <param name="type">
        /// The type. 
        /// </param>
        /// <param name="message">
        /// The message. 
        /// </param>
        /// <param name="methodValidator">
        /// The method Validator. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public override bool IsValid(ITypeContext context, PropertyEvaluator propertyEvaluator, out Type type, out string message, MethodValidator methodValidator)
        {
            // Always typed as bool, so it can serve as an IF condition without further checks.
            type = typeof(bool);
            message = string.Empty;
            return true;
        }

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
            // StringBuilder.Append(bool) writes "True" or "False" as given by Boolean.ToString.
            builder.Append(this.Value);
        }

        /// <summary>
        /// The clone.
        /// </summary>
        /// <returns>
        /// The <see cref="object"/> . 
        /// </returns>
        public override object Clone()
        {
            return new BooleanConstantExpression(this.Value);
        }

        /// <summary>
        /// The add string.
        /// </summary>
        /// <param name="builder">
        /// The builder. 
        /// </param>
        internal override void AddString(StringBuilder builder)
        {
            // Position and precedence do not matter for a literal, so both AddString overloads
            // write the same text.
            builder.Append(this.Value);
        }

        /// <summary>
        /// The get value.
        /// </summary>
        /// <returns>
        /// The <see cref="object"/> . 
        /// </returns>
        public override object GetValue()
        {
            return this.Value;
        }

        #endregion
    }
}
