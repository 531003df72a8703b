#pragma warning disable 1591
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  /// <summary>
  /// An action whose reply carries only a result, no page.
  /// </summary>
  public interface IVoidResponseAction : IBaseAction
  {
  }
}
