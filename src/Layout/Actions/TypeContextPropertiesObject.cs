/*
 * A properties object that acts as a context provider for expressions. It builds a fresh nested
 * context on each request, with its optional TypeContextProvider as the parent and its own
 * variables added by subclasses.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public class TypeContextPropertiesObject : PropertiesObject, IProvideContext, IProvideTypeContext
    {
        private IProvideTypeContext _typeContextProvider;

        // the class supports an optional TypeContextProvider that can be used for determining the local context
        // for runtime parameters, action parameters, etc
        [XmlIgnore]
        public IProvideTypeContext TypeContextProvider
        {
            get { return _typeContextProvider; }
            set
            {
                _typeContextProvider = value;
                // Passes this object, not the new value, to SetTypeContextProvider.
                SetTypeContextProvider(this);
            }
        }

        #region IProvideContext Members

        /// <summary>
        /// Returns null instead of an empty context when neither this object nor its parent chain
        /// has anything to offer.
        /// </summary>
        public IContext GetContext()
        {
            var context = new NestedContext();
            context.Parent = TypeContextProvider;
            AddVariables(context);

            if (context.IsEmpty)
                return null;
            else
                return context;
        }

        protected virtual void AddVariables(NestedContext context)
        {
        
        }
            

        #endregion

        #region IProvideTypeContext Members

        /// <summary>
        /// Unlike GetContext, this never returns null, even when the context is empty.
        /// </summary>
        public ITypeContext GetTypeContext()
        {
            var typecontext = new NestedTypeContext();
            typecontext.Parent = TypeContextProvider;
            AddVariables(typecontext);
            return typecontext;
        }
        protected virtual void AddVariables(NestedTypeContext typecontext)
        {
        }
        #endregion
    }

   
}
