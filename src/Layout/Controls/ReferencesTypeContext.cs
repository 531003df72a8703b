/*
 * Supplies the type information an expression needs when it may refer only to a given set of field
 * names and declared functions. The constructor turns each named function declaration into a
 * FunctionInfo once, converting its Blaise data types to CLR types through ToType.
 * GetFunctionSignature then answers lookups from that dictionary. Field and function names are
 * both matched ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
    internal class ReferencesTypeContext : ITypeContext
    {
        IEnumerable<string> _fieldReferences;
        Dictionary<string, IFunctionInfo> _functions;

        internal ReferencesTypeContext(IEnumerable<string> fieldReferences, IEnumerable<Functions.IFunctionDeclaration> functionDeclarations)
        {
            _fieldReferences = fieldReferences;

            //contains the list of functions and argumenttypes we use in this expression to prevent double lookup
            _functions = new Dictionary<string, IFunctionInfo>(StringComparer.OrdinalIgnoreCase);
            // Null declarations leave the context with no functions; entries with an empty or null
            // name are skipped, and a later declaration with the same name replaces the earlier
            // one's signature.
            if (functionDeclarations != null)
            {
                foreach (var functionDeclaration in functionDeclarations)
                {
                    if (!String.IsNullOrEmpty(functionDeclaration.Name)) 
                    {
                      // A return or argument type outside the mapped data types makes ToType throw
                      // ArgumentException, so the constructor fails.
                      FunctionInfo funInfo = new FunctionInfo(ToType(functionDeclaration.ReturnType), ToTypes(functionDeclaration.ArgumentTypes));
                      _functions[functionDeclaration.Name] = funInfo;
                    }
                }
            }
        }

        #region ITypeContext Members

        public bool GetType(string key, out Type type)
        {
            // Every known name is typed as DataField; the out value is set even when the method
            // returns false.
            type = typeof(DataField);
            return !String.IsNullOrEmpty(key) && _fieldReferences.Contains(key, StringComparer.OrdinalIgnoreCase);
        }

        public bool GetFunctionSignature(string key, out IFunctionInfo funInfo)
        {
            // The dictionary's comparer ignores case, so the key "SUM" finds a function declared
            // as "Sum".
            if (!String.IsNullOrEmpty(key) && _functions.ContainsKey(key))
            {
                funInfo = _functions[key];
                return true;
            }

            funInfo = null;
            return false;
        }

        public IEnumerable<string> VariableNames
        {
            get { return _fieldReferences; }
        }

        public IEnumerable<string> FunctionNames
        {
            get { return _functions.Keys; }
        }

        #endregion

        internal static Type ToType(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.String:
                case DataType.Text:
                    return typeof(string);
                case DataType.Date:
                case DataType.Time:
                    //all map to date since these are internally expression values of fields are represented as DateTime
                    return typeof(DateTime);
                case DataType.Enumeration:
                    return typeof(Int32);
                case DataType.Real:
                case DataType.Integer:
                    return typeof(decimal);
                case DataType.Set:
                    // an intarr is used to represent the mapped
                    return typeof(Int32[]);
                default:
                    throw new ArgumentException("AlienFunction: Unexpected datatype");
            }
        }

        /// <summary>
        /// Keeps the input order, so (Integer, String) becomes [decimal, string]; null input gives
        /// an empty list.
        /// </summary>
        internal static List<Type> ToTypes(IEnumerable<DataType> dataTypes)
        {
            var result = new List<Type>();
            if (dataTypes != null)
            {
                foreach (var type in dataTypes)
                {
                    result.Add(ToType(type));
                }
            }

            return result;
        }
    }
}
