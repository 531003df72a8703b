/*
 * Holds an outcome as a ResultCode with an error message, and converts to and from integer codes
 * where zero means success.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ActionResult
{
    [DataContract(Namespace = "http://www.survey-suite.example/common/2013/03")]
    public class ActionResult : IActionResult
    {
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public ResultCode Result { get; set; }

        public bool IsSucceeded => Result == ResultCode.Succeeded;

        public void SetResult(int result)
        {
            // Any nonzero code collapses to Failed, so 7 becomes Failed and later reads back from
            // GetResult as 1.
            Result = result == 0 ? ResultCode.Succeeded : ResultCode.Failed;
        }

        public int GetResult()
        {
            if (IsSucceeded)
            {
                return 0;
            }

            return 1;
        }

        public void SetResult(ResultCode code)
        {
            Result = code;
        }

        public void SetResult(IActionResult result)
        {
            if (result == null)
            {
                return;
            }
            // A null source leaves this unchanged; otherwise the code crosses over as an integer.
            ErrorMessage = result.ErrorMessage;
            SetResult(result.GetResult());
        }

    }
}
