/*
 * Loads a prepared entity from a local file the first time it is asked for and keeps it, so a
 * successful read happens at most once per loader. When the result is a datamodel that uses other
 * datamodels or libraries, the loader attaches a provider built from this file's path so those
 * dependencies can be found later.
 */
using System.Diagnostics;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Meta.Caching
{
    internal class MetaEntityLoader : IMetaEntityLoader
    {
        private object _syncRoot;
        private string _filename;
        private IPreparedMetaEntity _metaEntity;
        private readonly bool _preloadAliens;

        internal MetaEntityLoader(string filename, bool preloadAliens = false)
        {
            _syncRoot = new object();
            _filename = filename;
            _preloadAliens = preloadAliens;
        }

        public IPreparedMetaEntity MetaEntity
        {
            get
            {
                // Checked outside the lock for speed and again inside it, so readers that arrive
                // together cause only one read.
                if (_metaEntity == null)
                {
                    lock (_syncRoot)
                    {
                        if (_metaEntity == null)
                        {
                            var sw = new Stopwatch();
                            sw.Reset();
                            sw.Start();
                            var metaEntity = PreparedDatamodelCreator.ReadMetaEntity(_filename);
                            sw.Stop();
                            // A null read leaves _metaEntity null, so the next access tries the
                            // read again instead of keeping the failure.
                            if (metaEntity != null && metaEntity.EntityStructure == EntityStructure.Datamodel)
                            {
                                var prep = metaEntity as IPreparedDatamodel;
                                if (prep.UsedDatamodels.Count > 0 || prep.Libraries.Count > 0)
                                {
                                    // Built from this file's path, so dependency searches start in
                                    // the directory that holds it.
                                    prep.MetaEntityProvider = new MetaEntityProvider(_filename);
                                }

                                foreach (var procedure in prep.Procedures)
                                {
                                    if (procedure.Alien != null)
                                    {
                                        switch (procedure.Alien.Kind)
                                        {

                                        }
                                    }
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
            get { return _filename; }
        }
    }
}
