/*
 * A type context that answers type and function-signature lookups from its own entries first and
 * then from the type context of its Parent. Its lists of variable and function names join the
 * local names with the parent's, so callers see both scopes as one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public class NestedTypeContext : TypeContext
    {
        private IProvideTypeContext _parent;

        public IProvideTypeContext Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Returns the parent's answer only on a local miss; with no parent, or no parent type
        /// context, the local false stands.
        /// </summary>
        public override bool GetType(string key, out Type type)
        {
            var result = base.GetType(key, out type);

            if (result)
                return result;


            if (Parent != null)
            {
                ITypeContext tcxt = Parent.GetTypeContext();
                if (tcxt != null)
                {
                    return tcxt.GetType(key, out type);
                }

            }

            return result;
        }

        /// <summary>
        /// Local names come first, in their own order. A parent name is added only if no name
        /// already listed matches it when case is ignored. Example: local A, b and parent B, C give
        /// A, b, C.
        /// </summary>
        public override IEnumerable<string> VariableNames
        {
            get
            {
                // parent context is generic and variables defined in parent context must be combined with variables known
                // by this
                ITypeContext context = null;
                if (Parent != null)
                    context = Parent.GetTypeContext();

                if (context != null)
                {
                    var list = new List<string>();
                    foreach (var item in base.VariableNames)
                    {
                        list.Add(item);
                    }
                    foreach (var item in context.VariableNames)
                    {
                        if (!list.Contains(item, StringComparer.OrdinalIgnoreCase))
                            list.Add(item);
                    }

                    // A new list is built on each read, so callers may change it without touching
                    // either context.
                    return list;
                }
                else
                    return base.VariableNames;
            }
        }

        /// <summary>
        /// Same order as GetType: a local signature hides a parent signature with the same key.
        /// </summary>
        public override bool GetFunctionSignature(string key, out IFunctionInfo funInfo)
        {

            var result = base.GetFunctionSignature(key, out funInfo);

            if (result)
                return result;


            if (Parent != null)
            {
                ITypeContext tcxt = Parent.GetTypeContext();
                if (tcxt != null)
                {
                    return tcxt.GetFunctionSignature(key, out funInfo);
                }

            }

            return result;

        }

        /// <summary>
        /// Built the same way as VariableNames: local function names first, then the parent names
        /// not yet present when case is ignored.
        /// </summary>
        public override IEnumerable<string> FunctionNames
        {
            get
            {
                // parent context is generic and functions defined in parent context must be combined with functions known
                // by this
                ITypeContext context = null;
                if (Parent != null)
                    context = Parent.GetTypeContext();


                if (context != null)
                {
                    var list = new List<string>();
                    foreach (var item in base.FunctionNames)
                    {
                        list.Add(item);
                    }
                    foreach (var item in context.FunctionNames)
                    {
                        if (!list.Contains(item, StringComparer.OrdinalIgnoreCase))
                            list.Add(item);
                    }

                    return list;
                }
                else
                    return base.FunctionNames;

            }
        }
    }
}
