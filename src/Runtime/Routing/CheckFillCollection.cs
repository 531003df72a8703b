/*
 * Builds the fills for the role texts of a check's condition, and passes the local index variables
 * to the base so they can be substituted into the fill expressions.
 */
using System.Collections.Generic;

using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Texts;

using Meta = PritaNor.Blaise.Meta.Runtime;
using Texts = PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal class CheckFillCollection : RoleTextsFillCollection
    {
        private Dictionary<string, decimal> _localIndexes = null;

        internal CheckFillCollection(ICheckInformation checkdef, IList<PritaNor.Blaise.Data.DataStructure.IndexVariable> localIndexes)
            : base(checkdef.Condition.RoleTexts, localIndexes)
        {
        }
    }
}
