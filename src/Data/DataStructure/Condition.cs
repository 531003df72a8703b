/*
 * Evaluates a boolean condition expression against the data of its parent block. Eval first builds
 * a fresh InvolvedFieldCollection, lets the parent block fill it from the Involving names, and
 * then has the block evaluate the expression with those fields. The nullable result and the
 * collection are kept for later reading through Value and InvolvedFields.
 */
namespace PritaNor.Blaise.Data.DataStructure
{
    using System;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Meta.Runtime;
    using PritaNor.Blaise.Meta.Runtime.Expressions;

    public class Condition
    {
        private DataBlock _parentBlock;
        private InvolvedFieldCollection _involvedFields;
        private bool? _value;
        private Meta.Runtime.Expressions.IExpression _expression;
        private INameExpressionCollection _involving;

        /// <param name="definition">The underlying condition technology.</param>
        public Condition(ICondition definition, DataBlock parentBlock)
        {
            if (definition == null)
            {
                // Only this public constructor rejects a null definition; the internal one takes
                // the expression, involving names and block as given.
                throw new ArgumentNullException("definition");
            }
            _expression = definition.Expression;
            _involving = definition.Involving;
            _parentBlock = parentBlock;
        }

        protected internal Condition(Meta.Runtime.Expressions.IExpression expression, INameExpressionCollection involving, DataBlock parentBlock)
        {
            _expression = expression;
            _involving = involving;
            _parentBlock = parentBlock;
        }


        /// <summary>
        /// Evaluates the condition.
        /// </summary>
        public bool? Eval(ICheckSettings settings)
        {
            // A new collection is built on every call, so InvolvedFields and Value describe only
            // the latest evaluation; the parent block must be set before Eval is called.
            _involvedFields = new InvolvedFieldCollection(_parentBlock);
            _parentBlock.AddInvolvedFields(_involvedFields, Involving, settings);
            _value = _parentBlock.EvalBoolExpression(Expression, settings, _involvedFields);
            return _value;
        }

        internal Meta.Runtime.Expressions.IExpression Expression
        {
            get { return _expression; }
        }

        internal INameExpressionCollection Involving
        {
            get { return _involving; }
        }

        public bool? Value
        {
            // Null until Eval has run, and also whenever the block's evaluation yields null.
            get { return _value; }
        }

        protected internal InvolvedFieldCollection InvolvedFields
        {
            get { return _involvedFields; }
        }

        protected internal DataBlock ParentBlock
        {
            get { return _parentBlock; }
        }
    }
}
