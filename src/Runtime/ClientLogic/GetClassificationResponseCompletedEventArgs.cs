/*
 * Wraps the result array of an asynchronous classification request, exposing slot 0 as a list of
 * classification items and slot 1 as a code string.
 */
namespace PritaNor.Blaise.Runtime.ClientLogic
{
  using System;
  using System.ComponentModel;

  using Meta.ValueTypes;

  public class GetClassificationResponseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    public GetClassificationResponseCompletedEventArgs(
            object[] results,
            System.Exception exception,
            bool cancelled,
            object userState)
      : base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public System.Collections.Generic.List<PritaNor.Blaise.Layout.RenderInformation.ClassificationItem> RuntimeClassificationItems
    {
      get
      {
        // A null or empty array gives null instead of throwing; a slot holding another type throws
        // InvalidCastException on the cast.
        if (this.results != null && this.results.Length > 0)
        {
          return ((System.Collections.Generic.List<PritaNor.Blaise.Layout.RenderInformation.ClassificationItem>)(this.results[0]));
        }
        return null;
      }
    }

    public string Code
    {
      get
      {
        // Needs at least two elements; a one-element array returns string.Empty here, not the null
        // the list property gives.
        if (this.results != null && this.results.Length > 1)
        {
          return ((string)(this.results[1]));
        }
        return string.Empty;
      }
    }
  }
}
