/*
 * Contract for any object that can hand out a sequence of actions through GetActions.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IHasGetActions
    {
        IEnumerable<IAction> GetActions();
    }
}
