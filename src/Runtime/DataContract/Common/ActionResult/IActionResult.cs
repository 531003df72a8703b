/*
 * Contract both result types share: error message, success test, and enum, integer or copy
 * setters.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.ActionResult
{
    public interface IActionResult
    {
       string ErrorMessage { get; set; }
       bool IsSucceeded { get; }

       void SetResult(ResultCode code);
       void SetResult(int result);
       void SetResult(IActionResult result);

        int GetResult();
    }
}
