/*
 * Evaluates set-plus-element expressions whose operands may be data fields. Each operand is turned
 * into an expression value, with field answers read through IDataValueOwner.GetValue using the
 * current settings. The pair then goes to the value function registered under
 * FunctionIdentifier.PlusSet. The set comes from a field, a set value or a range collection, and
 * the element from a field or an expression value. When no element results or the status is not
 * valid, the resolved set itself is returned with the status attached.
 */
using System;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// Plus an element to a set, deciding the set at runtime using datafields or expressions
    /// </summary>
    /// <exclude/>
    internal class PlusSetDataFieldFunction : DataFieldFunction
    {
        #region DataFieldFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <param name="settings">Evaluation specific settings</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionCollection arguments, ICheckSettings settings)
        {
            IExpressionValue element = null;
            SetExpressionValue set = null;
            // Under UseResultStatus the status begins as Erroneous and answer statuses never
            // overwrite it. In other modes it begins as Correct and may take the answer status of
            // an operand field that holds no response.
            ExpressionStatus status = (settings.ExpressionEvaluationBehaviour == ExpressionEvaluationBehaviour.UseResultStatus)
                                ? ExpressionStatus.Erroneous
                                : ExpressionStatus.Correct;

            if (arguments[0] is IDataValueOwner)  // {[{?}]++...}
            {
                PritaNor.Blaise.Data.DataValues.IDataValue dataValue = ((IDataValueOwner)arguments[0]).GetValue(settings);
                if (dataValue.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.Response)
                {
                    // A field with a response supplies its value as an int array.
                    set = new SetExpressionValue(((PritaNor.Blaise.Data.DataValues.IDataValue<int[]>) dataValue).Value);
                }
                else
                {
                    // Without a response the set falls back to empty, so the fallback return below
                    // still has a set to carry the status.
                    set = new SetExpressionValue(new int[0]);
                    if (settings.ExpressionEvaluationBehaviour != ExpressionEvaluationBehaviour.UseResultStatus)
                    {
                        status = ToExpressionStatus(dataValue.AnswerStatus);
                    }
                }
            }
            else  // may be a SetExpressionValue or a RangeCollectionExpression
            {
                switch (arguments[0].ExpressionKind)
                {
                    case ExpressionKind.ExpressionValue:
                        {
                            set = arguments[0] as SetExpressionValue;
                            break;
                        }
                    case ExpressionKind.RangeCollection:
// ReSharper disable PossibleNullReferenceException
                        PritaNor.Blaise.Meta.Runtime.Expressions.IEnumRangeCollection ranges =
                            (arguments[0] as RangeCollectionExpression).RangeCollection as PritaNor.Blaise.Meta.Runtime.Expressions.IEnumRangeCollection;
                        // A range collection is expanded into its member values by ToSet before
                        // use.
                        set = new SetExpressionValue(ranges.ToSet());
// ReSharper restore PossibleNullReferenceException
                        break;
                    default:
                        throw new ArgumentException(string.Format("PlusSetDataFieldFunction: Unexpected set-argument of kind {0}", arguments[0].ExpressionKind));
                }
            }

            if (arguments[1] is IDataValueOwner) // ...++[{?}]}
            {
                PritaNor.Blaise.Data.DataValues.IDataValue dataValue = ((IDataValueOwner)arguments[1]).GetValue(settings);
                if (dataValue.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.Response)
                {
                    // An answered element field is wrapped as an enumeration value built from its
                    // int value.
                    element = new EnumerationExpressionValue(((PritaNor.Blaise.Data.DataValues.IDataValue<int>) dataValue).Value);
                }
                else if (IsValid(status) && (settings.ExpressionEvaluationBehaviour != ExpressionEvaluationBehaviour.UseResultStatus))
                {
                    // The IsValid guard keeps a status already taken from the set field from being
                    // replaced by the element's.
                    status = ToExpressionStatus(dataValue.AnswerStatus);
                }
            }
            else  // may be a (enumeration-)IExpressionValue
            {
                element = arguments[1] as IExpressionValue;
            }

            // Both conditions must hold. In particular, an element field without a response leaves
            // element null and goes to the fallback.
            if (element != null && IsValid(status))
            {
                IExpressionValueCollection argvals = new ExpressionValueCollection { set, element };
                // Delegates to the value function stored under the same identifier in
                // ExpressionContext.ValueFunctions, with the set first and the element second.
                return ExpressionContext.ValueFunctions[FunctionIdentifier.PlusSet].Evaluate(argvals);
            }

            //probably status != Valid
            set.ExpressionStatus = status;
            // Nothing is added on this path; the set keeps exactly the members resolved above.
            return set;
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.PlusSet;
            }
        }
        #endregion
    }
}
