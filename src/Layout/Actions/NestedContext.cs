/*
 * An evaluation context that looks up objects, types and functions in its own tables first and
 * then falls back to its parent. Objects, functions and emptiness go to the parent's runtime
 * context, got by treating Parent as an IProvideContext, while types go to the parent's type
 * context. A parent that gives no context ends the search with the local result.
 */
using System;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public class NestedContext : Context
    {
        private IProvideTypeContext _parent;

        public IProvideTypeContext Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// A local hit wins. Otherwise the parent context's answer, including its out value, is
        /// returned as is.
        /// </summary>
        public override bool GetObject(string key, out object result)
        {
            var found = base.GetObject(key, out result);

            if (found)
                return found;

            var providecontext = Parent as IProvideContext;
            if (providecontext != null)
            {
                var pcxt = providecontext.GetContext();
                if (pcxt != null)
                {
                    return pcxt.GetObject(key, out result);
                }
            }

            return found;
        }

        /// <summary>
        /// Ignores an empty name or a null object, and keeps the first object given for a name
        /// instead of replacing it.
        /// </summary>
        public void AddVariable(string name, object obj)
        {
            if (!string.IsNullOrEmpty(name) && obj != null)
            {
                if (!Variables.ContainsKey(name))
                {
                    Variables.Add(name, obj);
                }
            }
        }

        /// <summary>
        /// Unlike objects, types come from Parent's type context, so a parent that only provides a
        /// type context still serves this lookup.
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
        /// Override
        /// </summary>
        public override bool IsEmpty
        {
            // Empty only when both this context and the parent's context, if there is one, are
            // empty. For example, no local variables but a parent with one variable gives false.
            get
            {
                var res = base.IsEmpty;

                if (res)
                {
                    var providecontext = Parent as IProvideContext;
                    if (providecontext != null)
                    {
                        var pcxt = providecontext.GetContext();
                        if (pcxt != null)
                        {
                            return pcxt.IsEmpty;
                        }
                    }
                }

                return res;
            }
        }
            

        public override bool GetFunction(string name, out FunctionBase function)
        {
            var res = base.GetFunction(name, out function);

            if (res)
                return res;

            // apply parent context, could be null
            var p = Parent as IProvideContext;
            if (p != null)
            {
                var context = p.GetContext();
                if (context != null)
                {
                    return context.GetFunction(name, out function);
                }
            }
            return res;
        }
    
    
    }
}
