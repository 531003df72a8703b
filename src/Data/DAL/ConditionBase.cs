/*
 * Builds SQL conditions as flat token lists that CommandBuilderBase renders by walking each list
 * through IToken.GetList, so a condition nested inside another is rendered in place. The
 * subclasses fill the list once in their constructors in the fixed order operand, operator
 * keyword, operand. The ConditionBase methods append connectors, parentheses and nested conditions
 * and return the same instance so calls can be chained. AddAnd and AddOr skip the connector at the
 * start of the list or after an opening parenthesis, while And and Or always add it.
 */
using System;

namespace PritaNor.Blaise.Data.DAL
{
    #region ConditionBase

    /// <summary>
    /// Composable condition made of tokens; nested conditions render in place through their own
    /// lists.
    /// </summary>
    public class ConditionBase : IToken
    {
        /// <summary>
        /// Each condition owns its own list. A nested condition is stored as a single token, not
        /// copied in, so changes made to it later still show when the outer condition is rendered.
        /// </summary>
        TokenList _list = new TokenList();

        protected TokenList List
        {
            get
            {
                return _list;
            }
        }

        /// <summary>
        /// Returns the live list field, so the renderer sees every token added up to the moment of
        /// rendering.
        /// </summary>
        TokenList IToken.GetList()
        {
            return this.List;
        }

        public ConditionBase AddLPar()
        {
            this.List.Add(new Keyword("("));
            return this;
        }

        public ConditionBase AddRPar()
        {
            this.List.Add(new Keyword(")"));
            return this;
        }

        /// <summary>
        /// No connector at the start or right after "(", so grouping never gives "( or x".
        /// </summary>
        public ConditionBase AddOr()
        {
            // The count is used as one past the last index. For example, after AddLPar on an empty
            // condition the count is 1, List[0] is the "(" keyword, and the connector is skipped.
            var lastTokenIndex = List.Count;
            if (lastTokenIndex == 0)
            {
                return this;
            }

            // The cast gives null when the last token is not a Keyword, such as a nested condition
            // or an Identifier, so in that case the connector is always added.
            var lastToken = List[lastTokenIndex - 1] as Keyword;
            if (lastToken != null && lastToken.ToString().EndsWith("("))
            {
                return this;
            }

            this.List.Add(new Keyword("\r\nor "));
            return this;
        }

        /// <summary>
        /// Same guard as AddOr: skipped on an empty list or just after an opening parenthesis.
        /// </summary>
        public ConditionBase AddAnd()
        {
            var lastTokenIndex = List.Count;
            if (lastTokenIndex == 0)
            {
                return this;
            }

            var lastToken = List[lastTokenIndex - 1] as Keyword;
            if (lastToken != null && lastToken.ToString().EndsWith("("))
            {
                return this;
            }

            this.List.Add(new Keyword("\r\nand "));
            return this;
        }

        /// <summary>
        /// No connector is added, and the two parenthesis flags act independently. Add(c, true,
        /// false) leaves "(" open until a later AddRPar, and the caller has to balance the
        /// parentheses.
        /// </summary>
        public ConditionBase Add(ConditionBase condition, bool addLeftPar = false, bool addRightPar = false)
        {
            if (addLeftPar)
            {
                this.AddLPar();
            }

            this.List.Add(condition);

            if (addRightPar)
            {
                this.AddRPar();
            }

            return this;
        }

        /// <summary>
        /// Unlike AddAnd, always puts the connector first, even on an empty condition.
        /// </summary>
        public ConditionBase And(ConditionBase condition, bool addLeftPar = false, bool addRightPar = false)
        {
            // The order is connector, then "(", then the condition, which gives "\r\nand (x". The
            // order is never "(\r\nand x".
            this.List.Add(new Keyword("\r\nand "));

            if (addLeftPar)
            {
                this.AddLPar();
            }

            this.List.Add(condition);

            if (addRightPar)
            {
                this.AddRPar();
            }
            return this;
        }

        /// <summary>
        /// Always puts the connector first, even on an empty condition.
        /// </summary>
        public ConditionBase Or(ConditionBase condition, bool addLeftPar = false, bool addRightPar = false)
        {
            this.List.Add(new Keyword("\r\nor "));

            if (addLeftPar)
            {
                this.AddLPar();
            }

            this.List.Add(condition);

            if (addRightPar)
            {
                this.AddRPar();
            }
            return this;
        }
    }

    #endregion

    #region ConditionCompare

    public class ConditionCompare : ConditionBase
    {
        /// <summary>
        /// The string overloads wrap both sides as Identifier. To compare a column with a value,
        /// pass the value as an IToken such as a Constant.
        /// </summary>
        public ConditionCompare(string columnNameA, string comparisonOperator, string columnNameB)
            : this(new Identifier(columnNameA), comparisonOperator, new Identifier(columnNameB))
        {
        }

        public ConditionCompare(string columnNameA, string comparisonOperator, IToken expressionB)
            : this(new Identifier(columnNameA), comparisonOperator, expressionB)
        {
        }

        public ConditionCompare(IToken expressionA, string comparisonOperator, string columnNameB)
            : this(expressionA, comparisonOperator, new Identifier(columnNameB))
        {
        }

        /// <summary>
        /// The operator goes in verbatim, so it needs its own surrounding spaces, e.g. " &lt;&gt;
        /// ".
        /// </summary>
        public ConditionCompare(IToken expressionA, string comparisonOperator, IToken expressionB)
        {
            // The three tokens are stored exactly as passed, and nothing checks the operator.
            this.List.Add(expressionA);

            this.List.Add(new Keyword(comparisonOperator));

            this.List.Add(expressionB);
        }
    }

    #endregion

    #region ConditionBetween

    public class ConditionBetween : ConditionBase
    {
        public ConditionBetween(string columnNameA, string columnNameB, string columnNameC)
            : this(new Identifier(columnNameA), new Identifier(columnNameB), new Identifier(columnNameC))
        {
        }

        public ConditionBetween(string columnNameA, IToken expressionB, IToken expressionC)
            : this(new Identifier(columnNameA), expressionB, expressionC)
        {
        }

        /// <summary>
        /// The inner " and " is a plain keyword and not a connector. AddAnd afterwards looks only
        /// at the last token, which is expressionC, so it still adds its connector.
        /// </summary>
        public ConditionBetween(IToken expressionA, IToken expressionB, IToken expressionC)
        {
            this.List.Add(expressionA);

            this.List.Add(new Keyword(" between "));

            this.List.Add(expressionB);

            this.List.Add(new Keyword(" and "));

            this.List.Add(expressionC);
        }
    }

    #endregion

    #region ConditionEqual

    public class ConditionEqual : ConditionBase
    {
        public ConditionEqual(string columnNameA, string columnNameB)
            : this(new Identifier(columnNameA), new Identifier(columnNameB))
        {
        }

        public ConditionEqual(string columnNameA, IToken expressionB)
            : this(new Identifier(columnNameA), expressionB)
        {
        }

        public ConditionEqual(IToken expressionA, string columnNameB)
            : this(expressionA, new Identifier(columnNameB))
        {
        }

        public ConditionEqual(IToken expressionA, IToken expressionB)
        {
            this.List.Add(expressionA);
            // A null or DBNull constant renders "is null" in place of "= NULL", which would never
            // match.
            Constant constantLastValue = expressionB as Constant;
            // Only the right side is tested. A null Constant on the left side still renders with "
            // = ".
            if (constantLastValue != null)
            {
                if (constantLastValue.Value == DBNull.Value || constantLastValue.Value == null)
                {
                    this.List.Add(new Keyword(" is null "));
                    // Returning here means expressionB is never added, so the dialect never
                    // renders that constant as a literal or a parameter.
                    return;
                }
            }
            this.List.Add(new Keyword(" = "));

            this.List.Add(expressionB);
        }

        public ConditionEqual(string columnName, SelectStatementBase subselect)
            : this(new Identifier(columnName), subselect)
        {
        }

        /// <summary>
        /// Like ConditionExists, the subselect is wrapped in parentheses here.
        /// </summary>
        public ConditionEqual(IToken expression, SelectStatementBase subselect)
        {
            // This overload adds no null check. A subselect with no rows compares against an empty
            // result rather than turning into "is null".
            this.List.Add(expression);

            this.List.Add(new Keyword(" = ("));

            // The subselect goes in as one token. CommandBuilderBase renders it by walking its
            // list between the " = (" keyword and the ")" literal.
            this.List.Add(subselect);

            this.List.Add(new Literal(")"));
        }
    }

    #endregion

    #region ConditionExists

    public class ConditionExists : ConditionBase
    {
        public ConditionExists(SelectStatementBase subselect)
        {
            // The opening parenthesis sits in the keyword and the closing one in the trailing
            // literal.
            this.List.Add(new Keyword(" exists ("));

            this.List.Add(subselect);

            this.List.Add(new Literal(")"));
        }
    }

    #endregion

    #region ConditionGreater

    public class ConditionGreater : ConditionBase
    {
        public ConditionGreater(string columnNameA, string columnNameB)
            : this(new Identifier(columnNameA), new Identifier(columnNameB))
        {
        }

        public ConditionGreater(string columnNameA, IToken expressionB)
            : this(new Identifier(columnNameA), expressionB)
        {
        }

        public ConditionGreater(IToken expressionA, string columnNameB)
            : this(expressionA, new Identifier(columnNameB))
        {
        }

        public ConditionGreater(IToken expressionA, IToken expressionB)
        {
            this.List.Add(expressionA);

            // Unlike ConditionEqual, a null Constant gets no special handling here and is passed
            // on to the dialect next to " > ".
            this.List.Add(new Keyword(" > "));

            this.List.Add(expressionB);
        }
    }

    #endregion

    #region ConditionGreaterOrEqual

    /// <summary>
    /// Renders "a &gt;= b".
    /// </summary>
    public class ConditionGreateOrEqual : ConditionBase
    {
        public ConditionGreateOrEqual(string columnNameA, string columnNameB)
            : this(new Identifier(columnNameA), new Identifier(columnNameB))
        {
        }

        public ConditionGreateOrEqual(string columnNameA, IToken expressionB)
            : this(new Identifier(columnNameA), expressionB)
        {
        }

        public ConditionGreateOrEqual(IToken expressionA, string columnNameB)
            : this(expressionA, new Identifier(columnNameB))
        {
        }

        public ConditionGreateOrEqual(IToken expressionA, IToken expressionB)
        {
            // The operator keyword carries its own spaces, so the two operands can be any tokens,
            // including identifiers, constants or nested expressions.
            this.List.Add(expressionA);

            this.List.Add(new Keyword(" >= "));

            this.List.Add(expressionB);
        }
    }

    #endregion
}
