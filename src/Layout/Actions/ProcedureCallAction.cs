using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Calls a procedure; the call is kept as an expression, for example MyProc(Age, 'x').
    /// </summary>
    public class ProcedureCallAction : Action
    {
        #region Properties

        internal const string ExpressionName = "Expression";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.ProcedureCall;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(ExpressionName, new ExpressionProperty(this, null));
        }

        public ExpressionProperty Expression
        {
            get { return GetProperty(ExpressionName, true) as ExpressionProperty; }
        }

        /// <summary>
        /// Expression for XML serialization; text that does not parse leaves the expression as it
        /// was.
        /// </summary>
        [XmlAttribute(AttributeName = ExpressionName)]
        public string ExpressionProperty
        {
            get
            {
                return Expression.TypedValue != null ? Expression.TypedValue.ToString() : string.Empty;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        Expression.TypedValue = ExpressionParser.ExpressionParser.ParseExpression(value);
                    }
                    catch { }
                }
            }
        }

        public virtual bool ShouldSerializeExpressionProperty()
        {
            return Expression.TypedValue != null;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: ProcedureCall({Expression call})
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            return string.Format("ProcedureCall({{Expression {0}}})", ExpressionProperty);
        }

        /// <summary>
        /// Sets the Action's parameters from script; the {Expression prefix and final brace are
        /// removed.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count == 1)
                ExpressionProperty = StartSurveyAction.RemoveActionParameterPrefix(parameters[0], "Expression ");
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            ProcedureCallAction dest = target as ProcedureCallAction;
            if (dest != null && Expression.TypedValue != null)
                dest.Expression.SetTypedExplicit(Expression.TypedValue);
        }
    }
}
