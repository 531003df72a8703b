using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// This carries a file payload instead of a page. Consumers write StreamData under
    /// OutputFileName and may show SuccessMessage.
    /// </summary>
    public interface IStreamResponse : IInterviewResponse
    {
        /// <summary>
        /// The whole payload is held in memory as one array, so large outputs cost their full size
        /// on both sides.
        /// </summary>
        byte[] StreamData { get; set; }
        string OutputFileName { get; set; }
        string SuccessMessage { get; set; }
    }

}
