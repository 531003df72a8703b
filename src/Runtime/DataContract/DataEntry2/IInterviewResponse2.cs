using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// Basic interview instrument response.
    /// </summary>

    public interface IInterviewResponse2 

    {
        /// <summary>
        /// This is the interview state returned with each response, so it can be carried into the
        /// next request.
        /// </summary>
        InterviewState InterviewState { get; set; }
        /// <summary>
        /// This is the outcome of the requested action, kept separate from the state so a failed
        /// action can still report the current state.
        /// </summary>
        ActionResult2 Result { get; set; }
    }
}
