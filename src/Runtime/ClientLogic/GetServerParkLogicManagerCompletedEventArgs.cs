/*
 * Pairs the results array of an asynchronous call with the base class's error, cancel flag and
 * user state, and gives typed access to its first item.
 */
namespace PritaNor.Blaise.Runtime.ClientLogic
{
  /// <summary>
  /// Result holder for GetServerParkLogicManagerAsync. Slot 0 holds the manager of the server park's endpoints.
  /// </summary>
  public class GetServerParkLogicManagerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    protected object[] results;

    public GetServerParkLogicManagerCompletedEventArgs(
            object[] results,
            System.Exception exception,
            bool cancelled,
            object userState)
      : base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public ServerParkLogicManager ServerParkLogicManager
    {
      get
      {
        // Null comes back when results is null or empty, and also when slot 0 itself is null.
        if (this.results != null && this.results.Length > 0)
        {
          return ((ServerParkLogicManager)(this.results[0]));
        }
        return null;
      }
    }
  }
}
