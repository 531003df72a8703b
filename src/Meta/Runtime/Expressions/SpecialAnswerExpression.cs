/*
 * Expression for a special answer, kept as plain text. It has no type name, and its question text
 * is the answer string itself. The answer is stored in one XML attribute, written and read after
 * the base attributes.
 */
using PritaNor.Blaise.Meta.Runtime.Types;
using System.Text;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public class SpecialAnswerExpression : Expression, ISpecialAnswerExpression
    {
        #region Construction

        public SpecialAnswerExpression()
        {
        }

        public SpecialAnswerExpression(string specialAnswer)
        {
            this._specialAnswer = specialAnswer;
        }
        #endregion Construction

        #region Expression

        public override ExpressionStructure ExpressionStructure
        {
            get { return ExpressionStructure.SpecialAnswer;}
        }

        public override IBaseTypeName TypeName
        {
            get
            {
                // A special answer has no type, so callers reading TypeName must accept null.
                return null;
            }
        }
        #endregion Expression

        private string _specialAnswer;
        public string SpecialAnswer
        {
            get { return this._specialAnswer; }
            internal set { this._specialAnswer = value; }
        }
        
        #region IQuestionText Members

        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            // The answer is appended unquoted, and a null answer appends nothing.
            builder.Append(this.SpecialAnswer);
        }

        #endregion IQuestionText Members

        #region Xml

        private const string xmlSpecialAnswer = "SpecialAnswer";

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            writer.WriteAttributeString(xmlSpecialAnswer, this.SpecialAnswer);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            this.SpecialAnswer = reader.GetAttribute(xmlSpecialAnswer);
        }

        /// <summary>
        /// Unlike the other expressions' Create, this passes the current answer to the new
        /// instance.
        /// </summary>
        protected override Expression Create()
        {
            return new SpecialAnswerExpression(this.SpecialAnswer);
        }

        #endregion Xml
    }
}
