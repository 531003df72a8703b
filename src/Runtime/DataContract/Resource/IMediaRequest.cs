using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// What every media request gives: the media wanted, their language and resource set.
    /// </summary>
    public interface IMediaRequest
    {
        IEnumerable<MediaItem> MediaItems { get; }

        string LanguageId { get; }

        string ResourceSetName { get; }
    }
}
