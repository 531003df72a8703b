/*
 * Contract for objects with a settable Uri string. It has the same shape as IGotoUriAction, but
 * neither interface inherits from the other.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IHasUri
    {
        string Uri { get; set; }
    }
}
