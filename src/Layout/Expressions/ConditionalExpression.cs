namespace PritaNor.Blaise.Layout.Expressions
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml.Serialization;
    using PritaNor.Blaise.Layout.Shared;

    /// <summary>
    ///   The conditional expression.
    /// </summary>
    public class ConditionalExpression : Expression
    {
        #region Properties

        /// <summary>
        ///   Gets or sets the condition.
        /// </summary>
        public Expression Condition { get; set; }

        /// <summary>
        ///   Gets or sets the then value.
        /// </summary>
        public Expression ThenValue { get; set; }

        /// <summary>
        ///   Gets or sets the else value.
        /// </summary>
        public Expression ElseValue { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// The add string.
        /// </summary>
        /// <param name="builder">
        /// The builder. 
        /// </param>
        /// <param name="position">
        /// The position. 
        /// </param>
        /// <param name="operatorPrecedence">
        /// The operator Precedence. 
        /// </param>
        internal override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            // Position and precedence are ignored, so a nested IF ... ENDIF is never bracketed;
            // the ENDIF keyword delimits it.
            this.AddString(builder);
        }

        /// <summary>
        /// The add string.
        /// </summary>
        /// <param name="builder">
        /// The builder. 
        /// </param>
        internal virtual void AddString(StringBuilder builder)
        {
            // A missing part leaves its keyword with nothing after it, for example "IF THEN ELSE
            // ENDIF" when all three are null.
            builder.Append("IF ");
            if (this.Condition != null)
            {
                this.Condition.AddString(builder, ExpressionPosition.Unspecified, 0);
                builder.Append(' ');
            }

            builder.Append("THEN ");
            if (this.ThenValue != null)
            {
                this.ThenValue.AddString(builder, ExpressionPosition.Unspecified, 0);
                builder.Append(' ');
            }

            builder.Append("ELSE ");
            if (this.ElseValue != null)
            {
                this.ElseValue.AddString(builder, ExpressionPosition.Unspecified, 0);
                builder.Append(' ');
            }

            builder.Append("ENDIF");
        }

        /// <summary>
        /// The is valid.
        /// </summary>
        /// <param name="context">
        /// The context. 
        /// </param>
        /// <param name="propertyEvaluator">
        /// The property Evaluator. 
        /// </param>
        /// <param name="type">
        /// The type. 
        /// </param>
        /// <param name="message">
        /// The message. 
        /// </param>
        /// <param name="methodValidator">
        /// The method Validator. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public override bool IsValid(ITypeContext context, PropertyEvaluator propertyEvaluator, out Type type, out string message, MethodValidator methodValidator)
        {
            var result = false;
            message = null;
            type = null;
            if (this.Condition != null)
            {
                Type conditionType;
                // The condition must validate and have type bool exactly; a nullable bool or
                // object fails.
                result = this.Condition.IsValid(context, propertyEvaluator, out conditionType, out message, methodValidator);
                if (result && conditionType != typeof(bool))
                {
                    result = false;
                    message = "Condition must be a boolean expression";
                }

                if (result)
                {
                    if (this.ThenValue != null)
                    {
                        // The expression takes the type of the Then branch.
                        result = this.ThenValue.IsValid(context, propertyEvaluator, out type, out message, methodValidator);

                        if (result)
                        {
                            if (this.ElseValue != null)
                            {
                                Type elseType;
                                result = this.ElseValue.IsValid(context, propertyEvaluator, out elseType, out message, methodValidator);
                                if (result)
                                {
                                    // Both branches must have exactly the same type; for example
                                    // int against long fails with no widening.
                                    if (type != elseType)
                                    {
                                        result = false;
                                        message = "Then and Else branch have different types";
                                    }
                                }
                            }
                            else
                            {
                                // An Else branch is required when validating, unlike languages
                                // where IF without ELSE is allowed.
                                result = false;
                                message = "ElseValue is not specified";
                            }
                        }
                    }
                    else
                    {
                        result = false;
                        message = "ThenValue is not specified";
                    }
                }
            }
            else
            {
                message = "Condition is not specified";
            }

            return result;
        }

        /// <summary>
        /// The try eval.
        /// </summary>
        /// <param name="context">
        /// The context. 
        /// </param>
        /// <param name="propertyEvaluator">
        /// The property Evaluator. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        /// <param name="message">
        /// The message. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public override bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, out object result, out string message)
        {
            result = null;
            if (this.Condition == null)
            {
                message = "Condition is null";
                return false;
            }

            object conditionResult;
            if (!this.Condition.TryEval(context, propertyEvaluator, out conditionResult, out message))
            {
                return false;
            }

            // A null or non-bool condition result fails with "Condition not bool" instead of being
            // treated as false.
            if (conditionResult is bool)
            {
                if ((bool)conditionResult)
                {
                    if (this.ThenValue == null)
                    {
                        message = "ThenValue is null";
                        return false;
                    }

                    // Only the chosen branch is evaluated, so an error in the other branch is
                    // never seen at runtime.
                    return this.ThenValue.TryEval(context, propertyEvaluator, out result, out message);
                }

                if (this.ElseValue == null)
                {
                    message = "ElseValue is null";
                    return false;
                }

                return this.ElseValue.TryEval(context, propertyEvaluator, out result, out message);
            }

            message = "Condition not bool";
            return false;
        }

        /// <summary>
        /// The clone.
        /// </summary>
        /// <returns>
        /// The <see cref="object"/> . 
        /// </returns>
        public override object Clone()
        {
            // A missing part stays null in the clone, so an incomplete expression clones as
            // incomplete.
            var result = new ConditionalExpression();
            if (this.Condition != null)
            {
                result.Condition = this.Condition.Clone() as Expression;
            }

            if (this.ThenValue != null)
            {
                result.ThenValue = this.ThenValue.Clone() as Expression;
            }

            if (this.ElseValue != null)
            {
                result.ElseValue = this.ElseValue.Clone() as Expression;
            }

            return result;
        }

        /// <summary>
        /// The has variable.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public override bool HasVariable(string name)
        {
            if (this.Condition != null && this.Condition.HasVariable(name))
            {
                return true;
            }

            if (this.ThenValue != null && this.ThenValue.HasVariable(name))
            {
                return true;
            }

            if (this.ElseValue != null && this.ElseValue.HasVariable(name))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The get variable reference count.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <returns>
        /// The <see cref="int"/>. 
        /// </returns>
        public override int GetVariableReferenceCount(string name)
        {
            int result = 0;
            if (this.Condition != null)
            {
                // References are summed over all three parts, whichever branch would run.
                result += this.Condition.GetVariableReferenceCount(name);
            }

            if (this.ThenValue != null)
            {
                result += this.ThenValue.GetVariableReferenceCount(name);
            }

            if (this.ElseValue != null)
            {
                result += this.ElseValue.GetVariableReferenceCount(name);
            }

            return result;
        }

        /// <summary>
        /// The get variable references.
        /// </summary>
        /// <param name="resourceSetName">
        /// The resource set name. 
        /// </param>
        /// <param name="resourceElementType">
        /// The resource element type. 
        /// </param>
        /// <param name="resourceElementSubType">
        /// The resource element sub type. 
        /// </param>
        /// <param name="resourceElementName">
        /// The resource element name. 
        /// </param>
        /// <param name="controlName">
        /// The control name. 
        /// </param>
        /// <param name="propertyName">
        /// The property name. 
        /// </param>
        /// <param name="eventName">
        /// The event name. 
        /// </param>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        public override void GetVariableReferences(
            string resourceSetName,
            ResourceElementType resourceElementType,
            string resourceElementSubType,
            string resourceElementName,
            string controlName,
            string propertyName,
            string eventName,
            string name,
            List<ResourceReference> result)
        {
            if (this.Condition != null)
            {
                // References are gathered in the order Condition, Then, Else, and that order sets
                // their Index values.
                this.Condition.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
            }

            if (this.ThenValue != null)
            {
                this.ThenValue.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
            }

            if (this.ElseValue != null)
            {
                this.ElseValue.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
            }
        }

        /// <summary>
        /// The rename variable.
        /// </summary>
        /// <param name="oldName">
        /// The old name. 
        /// </param>
        /// <param name="newName">
        /// The new name. 
        /// </param>
        public override void RenameVariable(string oldName, string newName)
        {
            if (this.Condition != null)
            {
                this.Condition.RenameVariable(oldName, newName);
            }

            if (this.ThenValue != null)
            {
                this.ThenValue.RenameVariable(oldName, newName);
            }

            if (this.ElseValue != null)
            {
                this.ElseValue.RenameVariable(oldName, newName);
            }
        }

        /// <summary>
        /// The has function declaration.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public override bool HasFunctionDeclaration(string name)
        {
            if (this.Condition != null && this.Condition.HasFunctionDeclaration(name))
            {
                return true;
            }

            if (this.ThenValue != null && this.ThenValue.HasFunctionDeclaration(name))
            {
                return true;
            }

            if (this.ElseValue != null && this.ElseValue.HasFunctionDeclaration(name))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The get function declaration reference count.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <returns>
        /// The <see cref="int"/>. 
        /// </returns>
        public override int GetFunctionDeclarationReferenceCount(string name)
        {
            var result = 0;
            if (this.Condition != null)
            {
                result += this.Condition.GetFunctionDeclarationReferenceCount(name);
            }

            if (this.ThenValue != null)
            {
                result += this.ThenValue.GetFunctionDeclarationReferenceCount(name);
            }

            if (this.ElseValue != null)
            {
                result += this.ElseValue.GetFunctionDeclarationReferenceCount(name);
            }

            return result;
        }

        /// <summary>
        /// The get function declaration references.
        /// </summary>
        /// <param name="resourceSetName">
        /// The resource set name. 
        /// </param>
        /// <param name="resourceElementType">
        /// The resource element type. 
        /// </param>
        /// <param name="resourceElementSubType">
        /// The resource element sub type. 
        /// </param>
        /// <param name="resourceElementName">
        /// The resource element name. 
        ///  </param>
        ///<param name="controlName">
        /// The control name. 
        /// </param>
        /// <param name="propertyName">
        /// The property name. 
        /// </param>
        /// <param name="eventName">
        /// The event name. 
        /// </param>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        public override void GetFunctionDeclarationReferences(
            string resourceSetName,
            ResourceElementType resourceElementType,
            string resourceElementSubType,
            string resourceElementName,
            string controlName,
            string propertyName,
            string eventName,
            string name,
            List<ResourceReference> result)
        {
            if (this.Condition != null)
            {
                this.Condition.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
            }

            if (this.ThenValue != null)
            {
                this.ThenValue.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
            }

            if (this.ElseValue != null)
            {
                this.ElseValue.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
            }
        }

        /// <summary>
        /// The rename function declaration.
        /// </summary>
        /// <param name="oldName">
        /// The old name. 
        /// </param>
        /// <param name="newName">
        /// The new name. 
        /// </param>
        public override void RenameFunctionDeclaration(string oldName, string newName)
        {
            if (this.Condition != null)
            {
                this.Condition.RenameFunctionDeclaration(oldName, newName);
            }

            if (this.ThenValue != null)
            {
                this.ThenValue.RenameFunctionDeclaration(oldName, newName);
            }

            if (this.ElseValue != null)
            {
                this.ElseValue.RenameFunctionDeclaration(oldName, newName);
            }
        }
        #endregion
    }
}
