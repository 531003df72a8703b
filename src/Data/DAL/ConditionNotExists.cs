/*
 * Renders " not exists (subselect)", which is true when the embedded select returns no rows.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionNotExists : ConditionBase
    {
        public ConditionNotExists(SelectStatementBase subselect)
        {
            List.Add(new Keyword(" not exists ("));
            List.Add(subselect);
            List.Add(new Literal(")"));
        }
    }
}
