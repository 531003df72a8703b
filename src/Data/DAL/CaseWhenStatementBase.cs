/*
 * Builds a SQL CASE expression from a list of when clauses, optionally wrapped in a function call
 * named by FunctionType. It implements IToken explicitly and also exposes GetUnionList internally.
 * As a result, the same token list can be rendered as a standalone statement or embedded in other
 * statements and expressions.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public abstract class CaseWhenStatementBase : StatementBase, IToken
    {
        List<WhenClause> _whenClauses;
        FunctionTypeEnum _functionType;

        public CaseWhenStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder)
        {
            _whenClauses = new List<WhenClause>();
        }

        public List<WhenClause> When
        {
            get { return _whenClauses; }
            set { _whenClauses = value; }
        }

        /// <summary>
        /// Posibility to have a function_name( &lt;custom command&gt; ) added
        /// </summary>
        public FunctionTypeEnum FunctionType
        {
            get { return _functionType; }
            set { _functionType = value; }
        }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();

            // The enum member's name is written verbatim as the function name. The value None
            // writes no wrapper.
            if (_functionType != FunctionTypeEnum.None)
            {
                list.Add(new Keyword(string.Format("{0}(", _functionType.ToString())));
            }

            list.Add(new Keyword("\r\ncase "));
            // Each clause contributes its When token, then adds " then " and " else " parts only
            // when they are non-null. For a function type named F and one clause, the tokens read
            // "F(", "\r\ncase ", when, " then ", value, "\r\nend ", ") ". An empty When list still
            // yields "case" followed directly by "end".
            foreach (WhenClause when in _whenClauses)
            {
                list.Add(when.When);
                if (when.Then != null)
                {
                    list.Add(new Keyword(" then "));
                    list.Add(when.Then);                    
                }
                if (when.Else != null)
                {
                    list.Add(new Keyword(" else "));
                    list.Add(when.Else);
                }

            }
            list.Add(new Keyword("\r\nend "));

            // This check mirrors the opening one above, which keeps the parentheses balanced.
            if (_functionType != FunctionTypeEnum.None)
            {
                list.Add(new Keyword(") "));
            }

            return list;
        }

        internal TokenList GetUnionList()
        {
            return GetList();
        }

        TokenList IToken.GetList()
        {
            return GetList();
        }
    }

    public class SQLiteCaseWhenStatement : CaseWhenStatementBase
    {
        public SQLiteCaseWhenStatement()
            : base(SQLiteCommandBuilder.Value)
        {
        }
    }
}
