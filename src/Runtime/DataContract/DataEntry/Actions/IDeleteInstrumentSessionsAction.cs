#pragma warning disable 1591
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  /// <summary>
  /// Represents a request from the client to the server to remove the server sessions of the instrument.
  /// </summary>
  public interface IDeleteInstrumentSessionsAction : IVoidResponseAction
  {
  }
}
