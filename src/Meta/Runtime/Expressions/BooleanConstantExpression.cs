using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;

using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;

using PritaNor.Blaise.Meta.ValueTypes;
using XmlConvert = System.Xml.XmlConvert;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Runtime version of blaise::Meta::Expressions::BooleanConstant
    /// </summary>
    public class BooleanConstantExpression : SystemTypeConstantExpression<bool>, IBooleanConstantExpression
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BooleanConstantExpression() { }

        /// <summary>
        /// Constructor
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Exists in old version.")]
        public BooleanConstantExpression(bool value) : base(value) { }

        /// <summary>
        /// Implementation of TypedConstantExpression<Boolean>.ToValue
        /// </summary>
        /// <seealso cref="TypedConstantExpression<Boolean>.ToValue"/>
        internal override bool ToValue(string value) { return XmlConvert.ToBoolean(value); }

        /// <summary>
        /// Implementation of TypedConstantExpression<Boolean>.ToXml
        /// </summary>
        /// <seealso cref="TypedConstantExpression<Boolean>.ToXml"/>
        internal override string ToXml(bool value) { return XmlConvert.ToString(value); }

        /// <summary>
        /// Implementation of IExpression.ExpressionStructure
        /// </summary>
        /// <seealso cref="IExpression.ExpressionStructure"/>
        public override TypeStructure TypeStructure
        {
            // Rendered by StringBuilder.Append(bool), giving "True" or "False", while XML uses
            // "true" or "false" via XmlConvert.
            get { return TypeStructure.Boolean; }
        }

        /// <summary>
        /// Implementation of Expression.Create
        /// </summary>
        /// <seealso cref="Expression.Create"/>
        protected override Expression Create()
        {
            return new BooleanConstantExpression();
        }

        /// <summary>
        /// Implementation of IExpression.AddString
        /// </summary>
        /// <seealso cref="IExpression.AddString"/>
        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            builder.Append(this.Value);
        }
    }
}
