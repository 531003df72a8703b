using System;
using System.Text;
using PritaNor.Blaise.Meta.Runtime.Types;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// Represents an array constant expression.
	/// </summary>
	public abstract class ArrayConstantExpression<E> : UserTypeConstantExpression<E[]>, IArrayConstantExpression
	{
		/// <summary>
		/// Initializes an instance of the ArrayConstantExpression class.
		/// </summary>
		protected ArrayConstantExpression() : base()
		{
		}

		/// <summary>
		/// Initializes an instance of the ArrayConstantExpression class.
		/// </summary>
		protected ArrayConstantExpression(E[] value) : base(value)
		{ 
		}

		/// <summary>
		/// IBaseTypeName
		/// </summary>
		/// <remarks>
		/// Override property requires the override modifier.
		/// </remarks>
		override public TypeStructure TypeStructure
		{
			get { return TypeStructure.Array; }
		}

		/// <summary>
		/// Constructs a string representation of this expression.
		/// </summary>
		/// <param name="builder">The string buffer to which the string will be added.</param>
		/// <remarks>
		/// Override method requires the override modifier.
		/// </remarks>
		override public void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
		{
			builder.Append('[');
			// The element values are printed in their XML text form, inside square brackets.
			builder.Append(ToXml(Value));
			builder.Append(']');
		}

		/// <summary>
		/// Method requires the override modifier.
		/// </summary>
		override protected void WriteXmlAttributes(System.Xml.XmlWriter writer)
		{
			base.WriteXmlAttributes (writer);
			// The element kind is written as the TypeStructure enum name, so renaming an enum
			// member changes the stored XML.
			writer.WriteAttributeString(xmlElementStructure, Enum.GetName(typeof(PritaNor.Blaise.Meta.Runtime.Types.TypeStructure), ElementStructure)); 
		}

		/// <summary>
		/// IEnumerationConstantExpression
		/// </summary>
		abstract public TypeStructure ElementStructure { get; }
	}
}
