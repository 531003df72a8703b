/*
 * Constant definition whose only child, slot 0, is a constant expression. The setter makes this
 * definition the expression's context, and the constant's type is the expression's type. Reading
 * first obtains the expression object from the reader, then fills it.
 */
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	internal class ConstantDefinition : MetaDefinition, IConstantDefinition
	{
		public ConstantDefinition()
		{
			expression = new ConstantExpression();
		}

		// for now we're sure the only child is the expression.
		private ConstantBaseExpression expression
		{
			get { return _children.GetItem(0) as ConstantBaseExpression; }
			set
			{
				_children.SetItem(0, value);
				if (value != null)
				{
					value.SetDefinitionsContext(this);
				}
			}
		}

		public IConstantBaseExpression Expression
		{
			get { return expression; }
			// The as cast stores null for any value that is not a ConstantBaseExpression.
			set { expression = value as ConstantBaseExpression; }
		}

		protected internal override string XmlStartElementName
		{
			get { return XmlElementName; }
		}

		/// <summary>
		/// Only peeks with IsStartElement, so nothing is consumed and no exception is raised when
		/// the element is absent.
		/// </summary>
		protected internal static bool ReadStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlElementName);
		}

		public override void Validate()
		{
			base.Validate();
			ValidateChild(this.Expression, "Expression", 0);
		}

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);
			expression.WriteXml(writer, settings);
		}

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			// The object returned here replaces the constructor's default expression, and it must
			// be in place before ReadXml fills it.
			this.Expression = ConstantBaseExpression.ConstBaseExpressionAhead(reader);
			expression.ReadXml(reader);

			return true;
		}

		public override DefinitionStructure DefinitionStructure
		{
			get { return DefinitionStructure.Constant; }
		}

		public IBlaiseType BlaiseType
		{
			get { return Expression.BlaiseType; }
		}
	}
}
