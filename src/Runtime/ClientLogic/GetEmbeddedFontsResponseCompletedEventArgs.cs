/*
 * Carries the outcome of an asynchronous embedded fonts call. The base class keeps the error,
 * cancel flag and user state, and EmbeddedFonts reads the caller's results array back.
 */
namespace PritaNor.Blaise.Runtime.ClientLogic
{
  /// <summary>
  /// Result holder for an embedded fonts call. Slot 0 holds the fonts by name.
  /// </summary>
  public class GetEmbeddedFontsResponseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    protected object[] results;

    public GetEmbeddedFontsResponseCompletedEventArgs(
            object[] results,
            System.Exception exception,
            bool cancelled,
            object userState)
      : base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public System.Collections.Generic.Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Resource.EmbeddedFontResourceElement> EmbeddedFonts
    {
      get
      {
        // A null or empty results array gives null instead of throwing; a slot 0 of another type
        // makes the cast throw InvalidCastException.
        if (this.results != null && this.results.Length > 0)
        {
          return ((System.Collections.Generic.Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Resource.EmbeddedFontResourceElement>)(this.results[0]));
        }
        return null;
      }
    }
  }
}
