/*
 * Empty interface implemented by EmbeddedFontUrlsRequest; it gives implementers no members.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    public interface IEmbeddedFontUrlsRequest
    {
    }
}
