/*
 * Resolves a streamed datamodel's used datamodels and libraries by name through the shared cache,
 * using the same instrument, server park, port, binding and server as the parent.
 */
using System;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.InstrumentDefinition.ClientProxy;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;

namespace PritaNor.Blaise.Meta.Caching
{
    internal class StreamedMetaEntityProvider : IMetaEntityProvider
    {
        private Guid _instrumentId;
        private string _serverpark;
        private int _port;
	    private string _binding;
	    private string _serverName;

        internal StreamedMetaEntityProvider(Guid instrumentId, string serverpark, int port, string binding, string serverName)
        {
            _instrumentId = instrumentId;
            _port = port;
            _serverpark = serverpark;
	        _binding = binding;
	        _serverName = serverName;
        }

        public IPreparedDatamodel GetDatamodel(string fileName)
        {
            // The cache keys this by instrument id plus file name, adding @ and the server name
            // for servers other than localhost, so each dependency is downloaded once; the as cast
            // returns null for another kind of entity.
            return CacheContext.CacheInstance.GetMetaEntity(_instrumentId, _serverpark, _port, _binding, fileName, _serverName).MetaEntity as IPreparedDatamodel;
        }

        public IPreparedLibrary GetLibrary(string fileName)
        {
            return CacheContext.CacheInstance.GetMetaEntity(_instrumentId, _serverpark, _port, _binding, fileName, _serverName).MetaEntity as IPreparedLibrary;
        }
    }
}
