/*
 * Converts layout rules into their 201606 data-contract form, one rule at a time or a whole
 * collection at once. The two Convert201606 overloads call each other, so a conditional rule's
 * branches are converted with the same logic as the top-level collection. Field assignments and
 * conditional rules are the two rule types that produce output. Any other rule yields null, and
 * the collection overload drops it.
 */
using System.Linq;
using System.Collections.Generic;

using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;

using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {
        #region -- Rules ----------
        internal static Rule201606 Convert201606(PritaNor.Blaise.Layout.Rules.Rule rule)
        {
            // A null rule yields null, which the collection overload skips rather than adding.
            if (rule == null) return null;

            var fieldAssignment = rule as PritaNor.Blaise.Layout.Rules.FieldAssignment;
            // The right-hand expression is converted by the shared expression converter, while the
            // field and property names are copied across as strings.
            if (fieldAssignment != null)
                return new FieldAssignment201606 
                         { 
                             FieldName = fieldAssignment.FieldName, 
                             PropertyName = fieldAssignment.PropertyName, 
                             RightHandSide = Runtime.DataConversion.ExpressionDataContractConvert.ConvertExpression201606(fieldAssignment.RightHandSide) 
                         };

            var conditionalRule = rule as PritaNor.Blaise.Layout.Rules.ConditionalRule;
            // Each branch goes back through the collection overload, so conditionals nested inside
            // branches are converted at any depth before ToArray turns each list into the array
            // the contract holds.
            if (conditionalRule != null)
                return new ConditionalRule201606 
                         { 
                             Condition       = Runtime.DataConversion.ExpressionDataContractConvert.ConvertExpression201606(conditionalRule.Condition), 
                             ThenBranch      = Convert201606(conditionalRule.ThenBranch).ToArray(), 
                             ElseBranch      = Convert201606(conditionalRule.ElseBranch).ToArray()
                         };
            // Rule types other than the two handled above have no 201606 form here and come back
            // as null.
            return null;
        }

        internal static List<Rule201606> Convert201606(PritaNor.Blaise.Layout.Rules.RuleCollection rules)
        {
            if (rules == null) return null;

            var results = new List<Rule201606>();
            foreach (var rule in rules)
            {
                var result = Convert201606(rule);
                // Input order is kept and null results are left out, so the list can be shorter
                // than the input: three rules whose middle one is an unhandled type give a list of
                // two.
                if (result != null) results.Add(result);
            }

            return results;
        }
        #endregion
    }
}
