/*
 * Integer literal expression: it always evaluates to Value, always validates as int with an empty
 * message, and renders as the number itself.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Expressions
{
	public class IntegerConstantExpression : ConstantExpression
	{
		public IntegerConstantExpression()
		{
		}
		
		public IntegerConstantExpression( int value )
		{
			this.Value = value;
		}
		
		/// <summary>
		/// Value is stored as an XML attribute, unlike the element-valued children of other
		/// expressions.
		/// </summary>
		[XmlAttribute]
		public int Value { get; set; }
		
		public override bool TryEval( IContext context, PropertyEvaluator propertyEvaluator, out object result, out string message )
		{
			result = this.Value;
			message = null;
			return true;
		}
		
		public override bool IsValid( ITypeContext context, PropertyEvaluator propertyEvaluator, out Type type, out string message, MethodValidator methodValidator )
		{
			type = typeof(int);
			message = string.Empty;
			return true;
		}
		
		#region ExpressionSupport
		
		/// <summary>
		/// Both AddString overloads write the same text, so the position and precedence are
		/// ignored; a literal never needs parentheses.
		/// </summary>
		internal override void AddString( StringBuilder builder, ExpressionPosition position, int operatorPrecedence )
		{
			builder.Append(this.Value);
		}
		
		public override object Clone()
		{
			return new IntegerConstantExpression(this.Value);
		}
		
		internal override void AddString( StringBuilder builder )
		{
			builder.Append(this.Value);
		}
		
		/// <summary>
		/// GetValue returns the boxed int, the same value TryEval produces.
		/// </summary>
		public override object GetValue()
		{
			return this.Value;
		}
		
		#endregion
	}
}
