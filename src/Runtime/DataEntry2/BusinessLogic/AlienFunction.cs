/*
 * Wraps a function definition so that expressions can call it, with each call forwarded to an
 * external service through a cached proxy. The constructor maps the definition's return and
 * argument data types to CLR types for the base class. TryEval looks up a proxy by the
 * definition's address and meta file name, calls the named method, and reports any exception as a
 * failure message instead of throwing.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Alien.Caching;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Meta.ValueTypes;
using System.Linq;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    internal class AlienFunction : FunctionBase
    {        
        private FunctionDefinition _function;
        private string _metaFileName;

        internal AlienFunction(string metaFileName, FunctionDefinition function) 
            : base(ToType(function.ReturnType), ToTypes(function.ArgumentTypes))
        {
            _metaFileName = metaFileName;
            _function = function;
        }


        /// <summary>
        /// Every exception, including one from the proxy lookup, is caught and returned as false
        /// with a null result and the exception text as the message.
        /// </summary>
        public override bool TryEval(IList<object> arguments, out object result, out string message)
        {
            try
            {
                var proxy = CacheContext.AlienProxyCache.GetServiceClientProxy(_function.Address, _metaFileName);

                result = proxy.CallMethod(_function.MethodName, _function.ContractName, _function.NameSpace, arguments.ToArray());
                message = null;
                return true;
            }
            catch (Exception ex)
            {
                result = null;
                message = ex.Message;
                return false;
            }
        }


        /// <summary>
        /// Several data types share one CLR type: Enumeration maps to string, Fixed to decimal,
        /// Time to DateTime and Set to int[]. Any other type throws ArgumentException, so an
        /// unsupported type already fails in the constructor.
        /// </summary>
        internal static Type ToType(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.String:
                case DataType.Enumeration:
                    return typeof(string);
                case DataType.Integer:
                    return typeof (int);
                case DataType.Real:
                case DataType.Fixed:
                    return typeof(decimal);
                case DataType.Datetime:
                case DataType.Time:
                    return typeof(DateTime);
                case DataType.Set:
                    return typeof(int[]);

                default:
                    throw new ArgumentException("AlienFunction: Unexpected datatype");
            }
        }

        /// <summary>
        /// A null sequence gives an empty list, which means a function that takes no arguments.
        /// </summary>
        internal static List<Type> ToTypes(IEnumerable<DataType> dataTypes)
        {
            var types = new List<Type>();
            if (dataTypes != null)
            {
                foreach (var dataType in dataTypes)
                {
                    types.Add(ToType(dataType));
                }
            }
            return types;
        }
        
    }
}
