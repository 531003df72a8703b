/*
 * Gives types with an ActionResult or ActionResult2 Result property one shared getter that returns
 * an IActionResult.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.ActionResult
{
    public interface IHasGetResult
    {
        IActionResult GetResult();
    }

    public interface IHasResult : IHasGetResult
    {
        // ReSharper disable once InconsistentNaming
        ActionResult Result { get; set; }
    }

    public interface IHasResult2 : IHasGetResult
    {
        // ReSharper disable once InconsistentNaming
        ActionResult2 Result { get; set; }
    }
}
