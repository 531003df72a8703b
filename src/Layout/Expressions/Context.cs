namespace PritaNor.Blaise.Layout.Expressions
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///   The context.
    /// </summary>
    public class Context : IContext, ITypeContext
    {
        #region Fields

        /// <summary>
        /// The variables.
        /// </summary>
        private readonly Dictionary<string, object> _variables;

        /// <summary>
        /// The functions.
        /// </summary>
        private readonly Dictionary<string, FunctionBase> _functions;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="Context" /> class.
        /// </summary>
        public Context()
        {
            // Variable and function names ignore case, matching how the expressions compare names.
            this._variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            this._functions = new Dictionary<string, FunctionBase>(StringComparer.OrdinalIgnoreCase);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <value> The variables. </value>
        public Dictionary<string, object> Variables
        {
            get
            {
                return this._variables;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The get object.
        /// </summary>
        /// <param name="key">
        /// The key. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public virtual bool GetObject(string key, out object result)
        {
            // The check runs through the virtual Variables getter, so a subclass that keeps the
            // same dictionary works unchanged.
            if (this.Variables.ContainsKey(key))
            {
                result = this.Variables[key];
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether is empty.
        /// </summary>
        public virtual bool IsEmpty
        {
            get
            {
                return this.Variables.Count == 0;
            }
        }

        /// <summary>
        /// The get type.
        /// </summary>
        /// <param name="key">
        /// The key. 
        /// </param>
        /// <param name="type">
        /// The type. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public virtual bool GetType(string key, out Type type)
        {
            type = null;
            if (this.Variables.ContainsKey(key))
            {
                var obj = this.Variables[key]; 
                if (obj != null)
                {
                    type = obj.GetType();
                }
                
                // A variable set to null is still reported as found, with a null type.
                return true;
            }

            return false;
        }

        /// <summary>
        /// The get function signature.
        /// </summary>
        /// <param name="key">
        /// The key. 
        /// </param>
        /// <param name="funInfo">
        /// The fun info. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public bool GetFunctionSignature(string key, out IFunctionInfo funInfo)
        {
            FunctionBase func;
            if (this.GetFunction(key, out func))
            {
                funInfo = func;
                return true;
            }

            funInfo = null;
            return false;
        }

        #endregion

        /// <summary>
        /// Gets a list of variable names
        /// </summary>
        public IEnumerable<string> VariableNames
        {
            get
            {
                return this.Variables.Keys;
            }
        }

        /// <summary>
        /// Gets a list of function names
        /// </summary>
        public IEnumerable<string> FunctionNames
        {
            get
            {
                // Always returns a new empty list, whatever functions have been added.
                return new List<string>();
            }
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="function">
        /// The function.
        /// </param>
        public void Add(string name, FunctionBase function)
        {
            // A second Add with the same name, in any case, is ignored and the first function is
            // kept; null or empty input is ignored without error.
            if (function != null && !string.IsNullOrEmpty(name) && !this._functions.ContainsKey(name))
            {
                this._functions.Add(name, function);
            }
        }

        /// <summary>
        /// The get function.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="function">
        /// The function.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public virtual bool GetFunction(string name, out FunctionBase function)
        {
            // A null or empty name returns false instead of letting the dictionary throw on a null
            // key.
            if (!string.IsNullOrEmpty(name) && this._functions.ContainsKey(name))
            {
                function = this._functions[name];
                return true;
            }

            function = null;
            return false;
        }
    }
}
