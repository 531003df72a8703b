/*
 * Fetches a prepared entity for an instrument from the instrument definition service and builds it
 * the first time it is used. GetStream downloads the file name and compressed content once. If the
 * current tokens hold no access token, it gets an anonymous token first. MetaEntity and FileName
 * both call GetStream when they need it. MetaEntity then decompresses the bytes into a prepared
 * entity. For a datamodel with dependencies, it attaches a provider that fetches them from the
 * same server park and server.
 */
using System;
using System.IO;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.InstrumentDefinition.ClientProxy;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;

namespace PritaNor.Blaise.Meta.Caching
{
    internal class StreamedMetaEntityLoader : IMetaEntityLoader
    {
        private object _syncRoot;
        private Guid _instrumentId;
        private string _serverpark;
        private int _port;
        private string _filename;
        private string _localFileName;
        private string _binding;
        private string _serverName;
        private IPreparedMetaEntity _metaEntity;
        private byte[] _xml;

        internal StreamedMetaEntityLoader(Guid instrumentId, string serverpark, int port, string binding, string localFileName = null, string serverName = "localhost")
        {
            _syncRoot = new object();
            _instrumentId = instrumentId;
            _port = port;
            _serverpark = serverpark;
            _localFileName = localFileName;
            _binding = binding;
            _serverName = serverName;
        }

        internal void GetStream()
        {
            // Checked before and inside the lock so callers that arrive together make only one
            // service call; a null reply leaves both fields null, so each later call asks the
            // service again.
            if (_filename == null && _xml == null)
            {
                lock (_syncRoot)
                {
                    if (_filename == null && _xml == null)
                    {
                        // Tokens are shared through BlaiseTokens.Current, so an existing access
                        // token is reused and an anonymous one is fetched only when none is held.
                        if (!BlaiseTokens.Current.HasAccessToken)
                        {
                            var tokens = TokenProvider.GetAnonymousToken(_binding, _serverName, _port);
                            BlaiseTokens.Current.UpdateTokens(tokens.AccessToken, tokens.RefreshToken);
                        }

                        var proxy = new InstrumentDefinitionServiceClientSuperProxy(_binding, _serverName, _port, BlaiseTokens.Current);
                        var metaEntity = proxy.GetStreamedMetaEntity(_instrumentId, _serverpark, _localFileName);
                        if (metaEntity != null)
                        {
                            _filename = metaEntity.FileName;
                            _xml = metaEntity.MetaXml;
                        }
                    }
                }
            }
        }

        public IPreparedMetaEntity MetaEntity
        {
            get
            {
                if (_metaEntity == null)
                {
                    GetStream();

                    lock (_syncRoot)
                    {
                        // _xml stays null when the download returned nothing; in that case this
                        // property returns null and tries the download again on its next call.
                        if (_metaEntity == null && _xml != null)
                        {
                            IPreparedMetaEntity metaEntity;
                            using (var ms = new MemoryStream(_xml))
                            {
                                metaEntity = PreparedDatamodelCreator.ReadMetaEntityFromCompressedStream(ms);
                            }

                            if (metaEntity != null && metaEntity.EntityStructure == EntityStructure.Datamodel)
                            {
                                var prep = metaEntity as IPreparedDatamodel;

                                if (prep.UsedDatamodels.Count > 0 || prep.Libraries.Count > 0)
                                {
                                    // This provider gets no local file name, so each dependency is
                                    // asked for by its own name through the shared cache.
                                    prep.MetaEntityProvider = new StreamedMetaEntityProvider(_instrumentId, _serverpark, _port, _binding, _serverName);
                                }
                            }
                            _metaEntity = metaEntity;
                        }
                    }
                }

                return _metaEntity;
            }
        }

        public string FileName
        {
            get
            {
                if (_filename == null)
                {
                    GetStream();
                }

                return _filename;
            }
        }
    }
}
