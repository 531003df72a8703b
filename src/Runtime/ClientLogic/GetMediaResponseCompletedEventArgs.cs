namespace PritaNor.Blaise.Runtime.ClientLogic
{
  /// <summary>
  /// Result holder for a media call. Slot 0 holds the media by name; a failed call leaves it null.
  /// </summary>
  public class GetMediaResponseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    protected object[] results;

    public GetMediaResponseCompletedEventArgs(
            object[] results,
            System.Exception exception,
            bool cancelled,
            object userState)
      : base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public System.Collections.Generic.Dictionary<string, PritaNor.Blaise.Layout.Types.Medium> MediaDictionary
    {
      get
      {
        if (this.results != null && this.results.Length > 0)
        {
          return ((System.Collections.Generic.Dictionary<string, PritaNor.Blaise.Layout.Types.Medium>)(this.results[0]));
        }
        return null;
      }
    }
  }
}
