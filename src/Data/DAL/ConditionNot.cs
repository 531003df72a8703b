/*
 * Negates any condition by wrapping its tokens in " not (" and ")".
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionNot : ConditionBase
    {
        public ConditionNot(ConditionBase condition)
        {
            List.Add(new Keyword(" not ("));
            List.Add(condition);
            List.Add(new Keyword(")"));
        }
    }
}
