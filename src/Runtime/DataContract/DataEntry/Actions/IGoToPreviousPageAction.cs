#pragma warning disable 1591
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  /// <summary>
  /// Represents a request from the client to the server to show the previous page.
  /// </summary>
  public interface IGoToPreviousPageAction : IPageResponseAction
  {
  }
}
