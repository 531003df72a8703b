/*
 * Carries an outcome as a raw integer code with an error message, where only zero means success,
 * so nonzero codes passed in as integers are kept as given.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ActionResult
{
    [DataContract(Namespace = "http://www.survey-suite.example/common/2014/09")]
    public class ActionResult2 : IActionResult
    {
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public int Result { get; set; }

        public bool IsSucceeded => Result == 0;

        public void SetResult(int result)
        {
            Result = result;
        }

        public int GetResult()
        {
            return Result;
        }

        public void SetResult(ResultCode code)
        {
            // Every enum value but Succeeded maps to 1, so SystemError (2) is stored as 1.
            Result = code == ResultCode.Succeeded ? 0 : 1;
        }

        public void SetResult(IActionResult result)
        {
            if (result == null)
            {
                return;
            }
            // A null source is ignored.
            ErrorMessage = result.ErrorMessage;
            SetResult(result.GetResult());
        }

    }
}
