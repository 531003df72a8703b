using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// This extends the base response with the page. It does not extend IInterviewResponse2, so a
    /// page response does not expose InterviewState or Result through this type.
    /// </summary>
    public interface IPageResponse : IInterviewResponse
    {
        /// <summary>
        /// This property is read-only on the contract. The page is fixed by whoever builds the
        /// response.
        /// </summary>
        IInterviewPage PageItf { get; }
    }
}
