/*
 * Stores the names and types that expression type checking resolves against. Variable names map to
 * a Type and function names map to an IFunctionInfo, both looked up case-insensitively.
 * TypeContext fills these maps through AddVariable, AddFunctionSignature and AddFunctionInfo,
 * which ignore empty names, null values and names already present, so the first registration of a
 * name wins. IContext extends the same lookups with runtime objects and function instances, and
 * ValidationResult carries a validation outcome as a flag plus an optional message.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Expressions
{
    /// ------------------------------------------------------------------------
    /// <summary>Context with standard set of function and variables.</summary>
    /// ------------------------------------------------------------------------
    public interface IContext : ITypeContext
    {
        bool GetObject(string key, out object result);
        bool IsEmpty { get; }
        bool GetFunction(string name, out FunctionBase function);
    }

    /// ------------------------------------------------------------------------
    /// <summary>
    /// Represents the result of expression validation.
    /// </summary>
    /// ------------------------------------------------------------------------
    public class ValidationResult
    {
        private bool _isValid;
        private string _errorMessage;

        /// <summary>
        /// A result built this way is valid and its ErrorMessage stays null.
        /// </summary>
        public ValidationResult()
        {
            _isValid = true;
        }

        /// <summary>
        /// Any message, even null or empty, marks the result invalid; validity comes from which
        /// constructor ran, not from the message text.
        /// </summary>
        public ValidationResult(string errorMessage)
        {
            _isValid = false;
            _errorMessage = errorMessage;
        }

        public bool IsValid { get { return _isValid; } }
        public string ErrorMessage { get { return _errorMessage; } }
    }

    /// ------------------------------------------------------------------
    /// <summary>Enum to specify where the expression is in</summary>
    /// ------------------------------------------------------------------
    enum ExpressionPosition
    {
        Unspecified,
        Left,
        Right
    }

    /// ------------------------------------------------------------------------
    /// <summary>Used to see if variables are of the correct type</summary>
    /// ------------------------------------------------------------------------
    public interface ITypeContext
    {
        bool GetType(string key, out Type type);
        IEnumerable<string> VariableNames { get; }
        bool GetFunctionSignature(string key, out IFunctionInfo funInfo);
        IEnumerable<string> FunctionNames { get; }
    }

    /// ------------------------------------------------------------------------
    /// <summary>
    /// Storage for setting or retreiving the (standard) variable types for the compiler.
    /// </summary>
    /// ------------------------------------------------------------------------
    public class TypeContext : ITypeContext
    {
        #region Private members
        private Dictionary<string, Type> _variableTypes;
        private Dictionary<string, IFunctionInfo> _functionSignatures;
        #endregion

        #region Constructors

        public TypeContext()
        {
            // With OrdinalIgnoreCase, "Rate" and "RATE" name the same entry in either map, and
            // only the first one added is kept.
            _variableTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            _functionSignatures = new Dictionary<string, IFunctionInfo>(StringComparer.OrdinalIgnoreCase);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Hands out the live dictionary, so entries added through it skip the empty-name,
        /// null-type and duplicate filtering that AddVariable applies.
        /// </summary>
        public Dictionary<string, System.Type> VariableTypes { get { return _variableTypes; } }
        
        public virtual bool GetType(string key, out Type type)
        {
            // A null key makes ContainsKey throw ArgumentNullException; an unknown key returns
            // false with type set to null.
            if (_variableTypes.ContainsKey(key))
            {
                type = _variableTypes[key];
                return true;
            }
            type = null;
            return false;
        }

        public virtual IEnumerable<string> VariableNames
        {
            get
            {
                return _variableTypes.Keys;
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>Add variables that are known to this context, e.g. (previous) expressions.</summary>
        /// ------------------------------------------------------------------------
        public void AddVariable(string name, Type type)
        {
            // The unlocked check avoids taking the lock when the name is already known; the check
            // inside the lock repeats it because another caller may have added the same name in
            // between, and Add would throw on a duplicate key.
            if (!String.IsNullOrEmpty(name) && type != null && !_variableTypes.ContainsKey(name)) 
            {
                lock (_variableTypes)
                {
                    if (!_variableTypes.ContainsKey(name))
                    {
                        _variableTypes.Add(name, type);
                    }
                }
            }
        }

        public virtual bool GetFunctionSignature(string key, out IFunctionInfo funInfo)
        {
            if (_functionSignatures.ContainsKey(key))
            {
                funInfo = _functionSignatures[key];
                return true;
            }
            funInfo = null;
            return false;
        }

        public virtual IEnumerable<string> FunctionNames
        {
            get
            {
                return _functionSignatures.Keys;
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>Add function (signatures) that are known to this context.</summary>
        /// ------------------------------------------------------------------------
        public void AddFunctionSignature(string name, Type returnType, IEnumerable<Type> argumentTypes)
        {
            // The name is not checked here; AddFunctionInfo later rejects an empty or already
            // registered name, in which case the FunctionInfo built below is not stored.
            if (returnType != null && argumentTypes != null)
            {
                var fkn = new FunctionInfo(returnType);
                // Each argument gets ArgumentTypeInfo's default isOptional of false, so signatures
                // built here have only required arguments, in the order the enumerable yields
                // them.
                foreach (var argType in argumentTypes)
                    fkn.Signature.GetArgumentTypes().Add(new ArgumentTypeInfo(argType));
                AddFunctionInfo(name, fkn);
            }
        }

        public void AddFunctionInfo(string name, FunctionInfo info)
        {
            // Follows the same check, lock, recheck order as AddVariable; registering a name that
            // differs from an existing one only in case is ignored without any error.
            if (!String.IsNullOrEmpty(name) && !_functionSignatures.ContainsKey(name) && info != null)
            {
                lock (_functionSignatures) 
                {
                    if (!_functionSignatures.ContainsKey(name))
                    {
                        _functionSignatures.Add(name, info);
                    }
                }
            }
        }
        #endregion
    }
}
