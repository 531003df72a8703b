#pragma warning disable 1591
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  /// <summary>
  /// Represents a request from the client to the server to validate the fields of the instrument.
  /// </summary>
  public interface IValidateAction : IPageResponseAction
  {
  }
}
