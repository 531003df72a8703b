/*
 * Presents a function's argument list whose values are evaluated only when first read, each
 * through the data block, with the default for its expression passed along. Results are cached in
 * argument order, and their statuses are folded into one running status with Convert.Minimum.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using System;
using System.Collections.Generic;


namespace PritaNor.Blaise.Data.DataStructure
{
    internal class LazyExpressionValueCollection : IExpressionValueCollection
    {
        private DataBlock _dataBlock;
        private ICheckSettings _checkSettings;
        private InvolvedFieldCollection _involvedFields;
        private List<IExpressionValue> _values;
        private ExpressionStatus _expressionStatus;
        private Meta.Runtime.Expressions.IExpressionCollection _arguments;

        internal LazyExpressionValueCollection(DataBlock dataBlock, ICheckSettings checkSettings, InvolvedFieldCollection involvedFields, Meta.Runtime.Expressions.IExpressionCollection arguments)
        {
            this._arguments = arguments;
            this._dataBlock = dataBlock;
            this._checkSettings = checkSettings;
            this._involvedFields = involvedFields;
            // The capacity is the argument count, which is the most values ever stored.
            _values = new List<IExpressionValue>(_arguments.Count); // Maximized
            _expressionStatus = ExpressionStatus.Correct;

        }

        public int Count
        {
            get { return _arguments.Count; }
        }
        private IExpressionValue GetValue(Meta.Runtime.Expressions.IExpression expression)
        {
            return _dataBlock.ToExpressionValue(_dataBlock.EvalExpression(expression, _checkSettings, _involvedFields), _checkSettings, ExpressionContext.GetDefaultValue(expression), _involvedFields);
        }

        public IExpressionValue this[int i]
        {

            get
            {

                if ((0 <= i) && (i < Count))
                {
                    // Evaluates every unread argument up to i in order, so _values[k] always
                    // belongs to argument k. An index out of range skips this loop and makes the
                    // List indexer throw.
                    for (int index = _values.Count; index <= i; ++index)
                    {
                        _values.Add(GetValue(_arguments[index]));
                        _expressionStatus = Convert.Minimum(_expressionStatus, _values[index].ExpressionStatus);
                    }

                }
                return _values[i];
            }

        }
        
        public ExpressionStatus ExpressionStatus
        {
            get
            {
                // Evaluates the remaining arguments only while the running status is still
                // Correct, stopping at the first one that changes it, so later arguments may stay
                // unevaluated.
                if (_expressionStatus == ExpressionStatus.Correct && _values.Count < Count)
                {
                    for (int loop = _values.Count; _expressionStatus == ExpressionStatus.Correct && loop < Count; ++loop)
                    {
                        var value = this[loop];
                    }
                }
                return _expressionStatus;
            }
        }
    }
}
