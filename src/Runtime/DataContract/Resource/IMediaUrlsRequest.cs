/*
 * Read-only contract giving a resource set name and a resource language name.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    public interface IMediaUrlsRequest
    {
        string ResourceSetName { get; }

        string ResourceLanguageName { get; }
    }
}
