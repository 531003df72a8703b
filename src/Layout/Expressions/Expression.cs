namespace PritaNor.Blaise.Layout.Expressions
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml.Serialization;
    using PritaNor.Blaise.Layout.Shared;

    /// <summary>
    /// Defines the expression class
    /// </summary>
    public abstract class Expression : ICloneable
    {

        #region Public Methods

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
        public abstract bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, out object result, out string message);

        /// <summary>
        ///   The <see cref="T:Eval" /> method.
        /// </summary>
        /// <param name="context"> The variables context. </param>
        /// <param name="propertyEvaluator"> The property Evaluator. </param>
        /// <returns> The <see cref="object" /> . </returns>
        public object Eval(IContext context, PropertyEvaluator propertyEvaluator)
        {
            object result;
            string message;
            if (this.TryEval(context, propertyEvaluator, out result, out message))
            {
                return result;
            }

            // Eval turns a failed TryEval into an ArgumentException; when no message is given,
            // ToString of the expression is used instead.
            throw new ArgumentException(!string.IsNullOrEmpty(message) ? message : string.Format("Eval {0} failed", this));
        }

        /// <summary>
        /// The eval.
        /// </summary>
        /// <param name="context">
        /// The context. 
        /// </param>
        /// <returns>
        /// The <see cref="object"/> . 
        /// </returns>
        public object Eval(IContext context)
        {
            // Each call creates a new PropertyEvaluator.
            return this.Eval(context, new PropertyEvaluator());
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
        /// The method the method to use to validate a method call
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public abstract bool IsValid(ITypeContext context, PropertyEvaluator propertyEvaluator, out Type type, out string message, MethodValidator methodValidator);

        /// <summary>
        ///   The <see cref="T:Eval" /> method.
        /// </summary>
        /// <param name="context"> The variables context. </param>
        /// <param name="propertyEvaluator"> The Property Evaluator. </param>
        /// <param name="type"> The type. </param>
        /// <param name="message"> The message. </param>
        /// <returns> The <see cref="bool" /> . </returns>
        public bool IsValid(ITypeContext context, PropertyEvaluator propertyEvaluator, out Type type, out string message)
        {
            // A null method validator is passed; how subclasses treat null decides whether method
            // calls are checked.
            return this.IsValid(context, propertyEvaluator, out type, out message, null);
        }

        /// <summary>
        /// The is valid.
        /// </summary>
        /// <param name="context">
        /// The context. 
        /// </param>
        /// <param name="type">
        /// The type. 
        /// </param>
        /// <param name="message">
        /// The message. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public bool IsValid(ITypeContext context, out Type type, out string message)
        {
            return this.IsValid(context, new PropertyEvaluator(), out type, out message);
        }

        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/> . 
        /// </returns>
        public override string ToString()
        {
            var str = new StringBuilder();
            // The top level starts at precedence 0 with no position.
            this.AddString(str, ExpressionPosition.Unspecified, 0);
            return str.ToString();
        }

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
        internal abstract void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence);

        /// <summary>
        /// The clone.
        /// </summary>
        /// <returns>
        /// The <see cref="object"/> . 
        /// </returns>
        public abstract object Clone();

        /// <summary>
        /// The has variable.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public virtual bool HasVariable(string name)
        {
            // The base versions of the variable and function queries find nothing and do nothing;
            // only subclasses that hold names override them.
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
        public virtual int GetVariableReferenceCount(string name)
        {
            return 0;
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
        public virtual void GetVariableReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, List<ResourceReference> result)
        {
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
        public virtual void RenameVariable(string oldName, string newName)
        {
        }

        /// <summary>
        /// The add variable names.
        /// </summary>
        /// <param name="names">
        /// The names. 
        /// </param>
        protected internal virtual void AddVariableNames(List<string> names)
        {
        }

        /// <summary>
        /// The get variables names.
        /// </summary>
        /// <returns>
        /// The <see cref="List"/>. 
        /// </returns>
        public List<string> GetVariablesNames()
        {
            var names = new List<string>();
            // Subclasses add names without case-insensitive duplicates, in first-seen order.
            this.AddVariableNames(names);
            return names;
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
        public virtual bool HasFunctionDeclaration(string name)
        {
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
        public virtual int GetFunctionDeclarationReferenceCount(string name)
        {
            return 0;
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
        public virtual void GetFunctionDeclarationReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, List<ResourceReference> result)
        {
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
        public virtual void RenameFunctionDeclaration(string oldName, string newName)
        {
        }

        #endregion
    }
}
