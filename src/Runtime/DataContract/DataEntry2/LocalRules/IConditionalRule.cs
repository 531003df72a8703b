using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules
{
    /// <summary>
    /// The Then branch runs when the condition holds and the Else branch otherwise; Else defaults
    /// to an empty sequence, never null.
    /// </summary>
    public interface IConditionalRule : IRule
    {

        /// <summary>
        /// <para>
        /// Gets or sets the condition for which this rule is true.
        /// </para></de>
        IExpression GetCondition();

        /// <summary>
        /// <para>
        /// The sub-rules to execute when <see cref="GetCondition"/> is met.
        /// </para></de>
        System.Collections.Generic.IEnumerable<IRule> GetThenBranch();

        /// <summary>
        /// <para>
        /// The sub-rules to execute when <see cref="GetCondition"/> is not met.
        /// The default value is an empty list.
        /// </para></de>
        System.Collections.Generic.IEnumerable<IRule> GetElseBranch();

    }

}
