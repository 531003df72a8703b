/*
 * Builds an expression context that holds one AlienFunction for each function definition in the
 * data model, and hands out the same context as both the value context and the type context.
 * Functions are registered only when the list is non-empty and a configuration is found for the
 * instrument; otherwise the context stays empty.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    internal class FunctionContextProvider : IProvideContext, IProvideTypeContext
    {        
        private Context _context;

        /// <summary>
        /// The function list must not be null, since its Count is read. The instrument
        /// configuration is looked up by the instrument ID's string form, and its meta file name is
        /// shared by every function.
        /// </summary>
        internal FunctionContextProvider(Guid instrumentId, List<FunctionDefinition> functions)
        {
            _context = new Context();
            if (functions.Count > 0)
            {
                var                    instrumentConfiguration = new ConfigurationLogic().GetInstrumentConfiguration(instrumentId.ToString());
                if (instrumentConfiguration != null)
                {
                    foreach (var f in functions)
                    {
                        _context.Add(f.Name, new AlienFunction(instrumentConfiguration.MetaFileName, f));
                    }
                }
            }
        }
        
        internal Context Context
        {
            get
            {
                return _context;
            }
        }
        
        /// <summary>
        /// This returns the same instance as GetTypeContext and the Context property, so evaluation
        /// and type checking see the same functions.
        /// </summary>
        public IContext GetContext()
        {
            return _context;
        }

        public ITypeContext GetTypeContext()
        {
            return _context;
        }
    }
}
