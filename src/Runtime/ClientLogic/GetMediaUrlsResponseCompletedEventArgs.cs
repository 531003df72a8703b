namespace PritaNor.Blaise.Runtime.ClientLogic
{
  /// <summary>
  /// Result holder for a media URLs call. Slot 0 holds the URLs by medium kind name, then by medium name.
  /// </summary>
  public class GetMediaUrlsResponseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    protected object[] results;

    public GetMediaUrlsResponseCompletedEventArgs(
            object[] results,
            System.Exception exception,
            bool cancelled,
            object userState)
      : base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> Urls
    {
      get
      {
        if (this.results != null && this.results.Length > 0)
        {
          return ((System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>)(this.results[0]));
        }
        return null;
      }
    }
  }
}
