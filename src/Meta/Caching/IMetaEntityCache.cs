using System;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Meta.Caching
{
    /// <summary>
    /// Shared cache of prepared meta entities, loaded either from local files or from a server.
    /// </summary>
    public interface IMetaEntityCache
    {
        /// <summary>
        /// Gets a prepared meta entity with the specified name. Loads the entity of the file path has not been loaded before.
        /// </summary>
        /// <param name="filename">The path of the file to load</param>
        /// <returns>A new or cached IPreparedMetaEntity object</returns>
        IPreparedMetaEntity GetMetaEntity(string filename);
        
        /// <summary>
        /// Gets a prepared meta entity with the specified name. Loads the entity of the file path has not been loaded before.
        /// </summary>
        /// <param name="filename">The path of the file to load</param>
        ///  <param name="preloadAliens">special case, only ever used for serverprocess that must include alien code as postblock / methodblock</param>
        /// <returns>A new or cached IPreparedMetaEntity object</returns>
        IPreparedMetaEntity GetMetaEntity(string filename, bool preloadAliens);

        /// <summary>
        /// Loaders for servers other than localhost are not kept, so each call downloads again.
        /// </summary>
        IMetaEntityLoader GetDatamodel(Guid instrumentId, string serverpark, int port, string binding, string serverName);

        /// <summary>
        /// This overload always targets localhost.
        /// </summary>
        IMetaEntityLoader GetMetaEntity(Guid instrumentId, string serverpark, int port, string binding, string localFileName);

        IMetaEntityLoader GetMetaEntity(Guid instrumentId, string serverpark, int port, string binding, string localFileName, string serverName);
    }
}
