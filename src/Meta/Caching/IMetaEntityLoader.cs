/*
 * Exposes a loaded prepared entity together with its file name.
 */
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Meta.Caching
{
    public interface IMetaEntityLoader
    {
        IPreparedMetaEntity MetaEntity { get; }
        string FileName { get; }
    }
}
