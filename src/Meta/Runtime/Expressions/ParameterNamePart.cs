/*
 * Parts from which a parameter name is built. Each part can append the text it came from, to
 * rebuild the original expression. A block child part adds ".Name". Index parts add "[...]",
 * around either a converted expression's text or the original text kept in a ConvertedExpression.
 * Parts derived from ParameterExtractNamePart also give a PartName for the name. The converted
 * index part has none.
 */
using System.Text;
namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    abstract class ParameterNamePart
    {
        public abstract ParameterNamePartKind Kind { get; }

        internal abstract void AddOriginalExpression(StringBuilder builder);
    }

    /// <summary>
    /// Base for parts that contribute a PartName. ParameterConvertedIndex derives straight from
    /// ParameterNamePart and so has no PartName.
    /// </summary>
    abstract class ParameterExtractNamePart : ParameterNamePart
    {
        public abstract string PartName { get; }
    }

    class ParameterBlockChildName : ParameterExtractNamePart
    {
        string _name;

        internal ParameterBlockChildName(string name)
        {
            this._name = name;
        }

        public override ParameterNamePartKind Kind
        {
            get { return ParameterNamePartKind.BlockChildName; }
        }

        public string Name
        {
            get { return this._name; }
        }

        #region ParameterNamePart

        public override string PartName
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Adds the member access form, for example ".Age" for the name Age.
        /// </summary>
        internal override void AddOriginalExpression(StringBuilder builder)
        {
            builder.Append('.');
            builder.Append(this.Name);
        }
        #endregion ParameterNamePart
    }

    class ParameterConvertedIndex: ParameterNamePart
    {
        PritaNor.Blaise.Meta.Runtime.Expressions.Expression _expression;

        internal ParameterConvertedIndex(PritaNor.Blaise.Meta.Runtime.Expressions.Expression expression)
        {
            this._expression = expression;
        }

        public override ParameterNamePartKind Kind
        {
            get { return ParameterNamePartKind.ConvertedIndex; }
        }

        public PritaNor.Blaise.Meta.Runtime.Expressions.Expression ConvertedExpression
        {
            get { return this._expression; }
        }

        #region ParameterNamePart

        /// <summary>
        /// Uses the converted expression's current text inside brackets, for example "[i]".
        /// </summary>
        internal override void AddOriginalExpression(StringBuilder builder)
        {
            builder.Append('[');
            builder.Append(this._expression.ToString());
            builder.Append(']');
        }

        #endregion ParameterNamePart
    }

    class ParameterExtractedIndex : ParameterExtractNamePart
    {
        ConvertedExpression _expression;
        int _depth;

        internal ParameterExtractedIndex(ConvertedExpression expression, int depth)
        {
            this._expression = expression;
            this._depth = depth;
        }
        public override ParameterNamePartKind Kind
        {
            get { return ParameterNamePartKind.ExtractedIndex; }
        }

        public ConvertedExpression Expression
        {
            get { return this._expression; }
        }

        public int Depth
        {
            get { return this._depth; }
        }

        #region ParameterNamePart

        /// <summary>
        /// The part name is the depth, extended with "_" and the constant's text when the defined
        /// expression is a value constant. For example, depth 2 with a constant whose text is 5
        /// gives "2_5". Depth 2 with any other expression gives "2".
        /// </summary>
        public override string PartName
        {
            get
            {
                string result = this.Depth.ToString();
                if (this._expression.DefinedExpression.ExpressionStructure == ExpressionStructure.ValueConstant)
                {
                    result = result + "_" + this._expression.DefinedExpression.ToString();
                }
                return result;

            }
        }

        /// <summary>
        /// Writes the stored original text, not the defined expression, so the rebuilt name shows
        /// the index as first written.
        /// </summary>
        internal override void AddOriginalExpression(StringBuilder builder)
        {
            builder.Append('[');
            builder.Append(this._expression.OriginalExpression);
            builder.Append(']');
        }



        #endregion ParameterNamePart
    }
}
