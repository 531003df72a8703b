/*
 * Renders "A <> B", except that a null right-hand constant produces "A is not null". In SQL,
 * comparing with null by <> never yields true.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionNotEqual : ConditionBase
    {
        public ConditionNotEqual(string columnNameA, string columnNameB) : this(new Identifier(columnNameA), new Identifier(columnNameB))
        { }

        public ConditionNotEqual(string columnNameA, IToken expressionB) : this(new Identifier(columnNameA), expressionB)
        { }

        public ConditionNotEqual(IToken expressionA, string columnNameB) : this(expressionA, new Identifier(columnNameB))
        { }

        public ConditionNotEqual(IToken expressionA, IToken expressionB)
        {
            List.Add(expressionA);

            // Only a Constant is checked here; a null arriving in any other token still gets " <>
            // ". Both DBNull and null are tested, because Constant stores DBNull for a null
            // argument. For example, new Constant(null) adds " is not null " and B is left out.
            Constant constant = expressionB as Constant;
            if(constant != null)
            {
                if (constant.Value == System.DBNull.Value || constant.Value == null)
                {
                    List.Add(new Keyword(" is not null "));
                    return;
                }
            }
            List.Add(new Keyword(" <> "));
            List.Add(expressionB);
        }
    }
}
