/*
 * A list of rules that is relevant when any of its rules is relevant; an empty list is never
 * relevant.
 */
using System.Collections.Generic;
using System.Linq;

namespace PritaNor.Blaise.Layout.Rules {
    public class RuleCollection: List<Rule> {
        public bool IsRelevant {
            get {
                return this.Any(r => r.IsRelevant);
            }
        }
    }
}
