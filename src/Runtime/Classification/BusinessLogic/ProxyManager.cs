/*
 * Gives the classification logic instances of the instrument definition service through static
 * ProxyManager methods that forward to one ProxyManagerImplementation built in the static
 * constructor.
 */
using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
using PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract;

namespace PritaNor.Blaise.Runtime.Classification.BusinessLogic
{
    internal class ProxyManagerImplementation
    {
        public IInstrumentDefinitionService CreateInstrumentDefinitionServiceClientProxy()
        {
            // A new service object is created on every call, with nothing cached.
            return new InstrumentDefinitionService();
        }
    }

    public class ProxyManager
    {
        static ProxyManagerImplementation _imp;

        static ProxyManager()
        {
            _imp = new ProxyManagerImplementation();
        }

        public static IInstrumentDefinitionService CreateInstrumentDefinitionServiceClientProxy()
        {
            return _imp.CreateInstrumentDefinitionServiceClientProxy();
        }
    }
}
