namespace PritaNor.Blaise.Runtime.ClientLogic
{
  /// <summary>
  /// Result holder for an embedded font URLs call. Slot 0 holds the URLs by font name.
  /// </summary>
  public class GetEmbeddedFontUrlsResponseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    protected object[] results;

    public GetEmbeddedFontUrlsResponseCompletedEventArgs(
            object[] results,
            System.Exception exception,
            bool cancelled,
            object userState)
      : base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public System.Collections.Generic.Dictionary<string, string> Urls
    {
      get
      {
        if (this.results != null && this.results.Length > 0)
        {
          return ((System.Collections.Generic.Dictionary<string, string>)(this.results[0]));
        }
        return null;
      }
    }
  }
}
