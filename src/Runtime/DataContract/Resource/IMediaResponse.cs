using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// What every media response gives: the media found, keyed by their name.
    /// </summary>
    public interface IMediaResponse
    {
        Dictionary<string, MediaResourceElement> Items { get; set; }
    }
}
