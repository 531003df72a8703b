/*
 * Exposes a boolean condition together with a then branch and an else branch, each a sequence of
 * further actions.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IConditionalAction
    {
        bool Condition { get; set; }

        IEnumerable<IAction> GetThenBranch();
        IEnumerable<IAction> GetElseBranch();
    }
}
