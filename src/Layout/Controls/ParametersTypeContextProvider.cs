/*
 * Builds, on each call, a fresh type context mapping each parameter's name to the type resolved
 * from its type name; null entries, unnamed parameters and parameters without a resolvable type
 * are skipped.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    internal class ParametersTypeContextProvider: IProvideTypeContext
    {
        private IEnumerable<Parameter> _parameters;

        internal ParametersTypeContextProvider(IEnumerable<Parameter> parameters)
        {
            // The sequence is kept and enumerated later, so changes to it show in the next
            // GetTypeContext; a null sequence throws ArgumentNullException.
            _parameters = parameters;
            if (parameters == null) throw new ArgumentNullException("parameters");
        }
        public ITypeContext GetTypeContext()
        {
            TypeContext tc = new TypeContext();

            foreach (Parameter p in _parameters)
            {
                if (p != null)
                {
                    Type t = p.GetParameterType();
                    if (!string.IsNullOrEmpty(p.Name.TypedValue) && t != null)
                    {
                        tc.VariableTypes[p.Name.TypedValue] = t;
                    }
                }
            }

            return tc;
        }
    }
}
