/*
 * Lets a session type expose a read-write SessionStatus.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Session
{
    public interface IHasStatus
    {
        SessionStatus Status { get; set; }
    }
}
