#region Imported Types

using System.Collections.Generic;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;

#endregion

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <publicRef>
    /// <title>Class ExpressionValueCollection</title>
    /// <description> Contains class to use consistent operator behaviour</description>
    /// </publicRef>
    public class ExpressionValueCollection : List<IExpressionValue>, IExpressionValueCollection
    {
        /// <publicRef>
        /// <title>ExpressionStatus Property</title>
        /// <description> Specifies the relevant expression's expression status.</description>
        /// <example>Referring to an unasked (or detached) field</example>
        /// </publicRef>
        public ExpressionStatus ExpressionStatus
        {
            get
            {
                // Overflow takes priority over Erroneous, Erroneous over Unknown, and Unknown over
                // Correct; an empty collection is Correct.
                ExpressionStatus retVal = ExpressionStatus.Correct;
                foreach (IExpressionValue expr in this)
                {
                    // A null entry counts as Erroneous.
                    if ((expr == null) || (expr.ExpressionStatus == ExpressionStatus.Erroneous))
                    {
                        if (retVal != ExpressionStatus.Overflow)
                        {
                            retVal = ExpressionStatus.Erroneous;
                            continue;
                        }
                    }

                    // Never reached for a null entry, because the Erroneous branch above always
                    // continues first.
                    if (expr.ExpressionStatus == ExpressionStatus.Overflow)
                    {
                        retVal = ExpressionStatus.Overflow;
                        break;
                    }

                    if (retVal == ExpressionStatus.Correct && expr.ExpressionStatus == ExpressionStatus.Unknown)
                    {
                        retVal = ExpressionStatus.Unknown;
                    }
                }

                return retVal;
            }
        }
    }
}
