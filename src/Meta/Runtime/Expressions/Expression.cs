/*
 * Expression is the abstract base for runtime expression nodes. Conversion from model expressions
 * is handed to the owning meta entity's ExpressionConverter. Copying goes through Create plus
 * CopyTo, and text rendering goes through the abstract AddString with a position and an operator
 * precedence. For XML, the structure kind and the two flags are written as attributes. Reading
 * takes two steps: GetExpressionAhead looks at the current start element to pick a concrete
 * subclass, and ReadExpression then lets that instance read its own content.
 */
using System;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Meta.Runtime.Types;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
  using Model = PritaNor.Blaise.Meta.Model;
	public abstract class Expression : MetaEntityScopeItem, IExpression
	{
		private bool _isGenerated;
		private bool _isKeySpecification;
		private const string xmlExpressionStructure = "ExpressionStructure";
		private const string xmlExpression = "Expression";
		private const string xmlIsGenerated = "IsGenerated";
		private const string xmlIsKeySpecification = "IsKeySpecification";

		public abstract ExpressionStructure ExpressionStructure { get; }

		public abstract IBaseTypeName TypeName { get; }

		/// <summary>
		/// Must return a new, blank instance of the concrete type, because Clone builds every copy
		/// on top of it.
		/// </summary>
		protected abstract Expression Create();

		public bool IsGenerated
		{
			get { return _isGenerated; }
			protected internal set { _isGenerated = value; }
		}

		public bool IsKeySpecification
		{
			get { return _isKeySpecification; }
			set { _isKeySpecification = value; }
		}

		internal static ConvertedExpression Convert(Model.IExpression expression,
		                                            BasePreparedMetaEntity metaEntity,
		                                            IObjectScope scope)
		{
			return metaEntity.ExpressionConverter.Convert(expression, metaEntity, scope);
		}

		internal static ConvertedExpression Convert(Model.IConstantBaseExpression expression,
		                                            BasePreparedMetaEntity metaEntity,
		                                            IObjectScope scope,
		                                            string hierarchicalName)
		{
			return metaEntity.ExpressionConverter.Convert(expression, metaEntity, scope, hierarchicalName);
		}

		internal static ConvertedExpression Convert(Model.IExpression expression,
		                                            BasePreparedMetaEntity metaEntity,
		                                            IObjectScope scope,
		                                            ParameterUsage usage,
		                                            bool allowGeneratedParameters)
		{
			return metaEntity.ExpressionConverter.Convert(expression, metaEntity, scope, usage, allowGeneratedParameters, null);
		}

		/// <summary>
		/// The base CopyTo copies nothing, not even IsGenerated or IsKeySpecification, so a
		/// subclass must override CopyTo for any of its state to reach the clone.
		/// </summary>
		public Expression Clone()
		{
			Expression result = Create();
			CopyTo(result);
			return result;
		}

		internal virtual void CopyTo(Expression target)
		{
		}

		public void AddString(StringBuilder builder)
		{
			// Starts rendering the root expression with an Unspecified position and precedence 0
			// as its context.
			AddString(builder, ExpressionPosition.Unspecified, 0);
		}

		public abstract void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence);

		internal static void AddString(StringBuilder builder, Expression value, ExpressionPosition position,
		                               int operatorPrecedence)
		{
			// A null subexpression is rendered as three question marks instead of raising a
			// NullReferenceException.
			if (value == null)
				builder.Append("???");
			else
				value.AddString(builder, position, operatorPrecedence);
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			AddString(builder);
			return builder.ToString();
		}

		protected override string XmlStartElementName
		{
			get { return xmlExpression; }
		}

		protected override void ReadXmlAttributes(XmlReader reader)
		{
			string isGenerated = reader.GetAttribute(xmlIsGenerated);
			// An absent or empty attribute reads as false. This matches WriteXmlAttributes, which
			// writes each flag only when it is true.
			if (string.IsNullOrEmpty(isGenerated))
				_isGenerated = false;
			else _isGenerated = XmlConvert.ToBoolean(isGenerated);
			string isKeySpecification = reader.GetAttribute(xmlIsKeySpecification);
			if (string.IsNullOrEmpty(isKeySpecification))
				_isKeySpecification = false;
			else _isKeySpecification = XmlConvert.ToBoolean(isKeySpecification);
		}

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			// The structure name is always written, because GetExpressionAhead parses it to choose
			// which subclass to create when the XML is read back.
			writer.WriteAttributeString(xmlExpressionStructure, Enum.GetName(typeof(ExpressionStructure), ExpressionStructure));
			if (IsGenerated)
			{
				writer.WriteAttributeString(xmlIsGenerated, XmlConvert.ToString(IsGenerated));
			}
			if (IsKeySpecification)
			{
				writer.WriteAttributeString(xmlIsKeySpecification, XmlConvert.ToString(IsKeySpecification));
			}
		}

		internal static Expression GetExpressionAhead(XmlReader reader)
		{
			// Returns null when the reader is not positioned on an Expression start element.
			if (reader.IsStartElement(xmlExpression))
			{
				// Enum.Parse throws if the attribute is missing or names no member, and any member
				// not listed below raises ArgumentException. AppliedFunction, FieldStatus and
				// SpecialAnswer create empty instances directly. Name, RangeCollection and
				// ValueConstant hand the reader to their own helpers to choose the concrete type.
				switch ((ExpressionStructure)Enum.Parse(typeof(ExpressionStructure), reader.GetAttribute(xmlExpressionStructure)))
				{
					case ExpressionStructure.AppliedFunction:
						return new AppliedFunctionExpression();
					case ExpressionStructure.FieldStatus:
						return new FieldStatusExpression();
					case ExpressionStructure.SpecialAnswer:
						return new SpecialAnswerExpression();
					case ExpressionStructure.Name:
						return NameExpression.GetNameExpressionAhead(reader);

					case ExpressionStructure.RangeCollection:
						return RangeCollectionExpression.GetRangeCollectionExpressionAhead(reader);
					case ExpressionStructure.ValueConstant:
						return ConstantExpression.GetConstantExpressionAhead(reader);
					default:
						throw new ArgumentException("Unexpected expressionstructure");
				}
			}
			return null;
		}

		public static Expression ReadExpression(XmlReader reader)
		{
			// GetExpressionAhead only picks the type from the attributes; ReadXmlContent then
			// reads the element into that instance.
			Expression expression = GetExpressionAhead(reader);
			expression.ReadXmlContent(reader);
			return expression;
		}
	}
}
