/*
 * Extends the media response arguments with control style data. Slots 1 to 3 of the inherited
 * results array are read as control styles, combined fonts keyed by string, and embedded font
 * resources keyed by string. Slot 0 is not read here.
 */
namespace PritaNor.Blaise.Runtime.ClientLogic
{
  using System;

  using Meta.ValueTypes;

  using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
  using PritaNor.Blaise.Runtime.DataContract.Resource;

  public class GetMediaControlStyleResponseCompletedEventArgs : GetMediaResponseCompletedEventArgs
  {
    public GetMediaControlStyleResponseCompletedEventArgs(
            object[] results,
            System.Exception exception,
            bool cancelled,
            object userState) : base(results, exception, cancelled, userState)
    {
    }

    public PritaNor.Blaise.Runtime.DataContract.Resource.ControlStyle[] ControlStyles
    {
      get
      {
        // Same length-then-cast pattern: a null or short array gives null, and a slot of the wrong
        // type throws InvalidCastException.
        if (this.results != null && this.results.Length > 1)
        {
          return ((PritaNor.Blaise.Runtime.DataContract.Resource.ControlStyle[])(this.results[1]));
        }
        return null;
      }
    }

    public System.Collections.Generic.Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo> CombinedFonts
    {
      get
      {
        // Needs three elements, so an array that carries only styles returns null for both font
        // dictionaries.
        if (this.results != null && this.results.Length > 2)
        {
          return ((System.Collections.Generic.Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo>)(this.results[2]));
        }
        return null;
      }
    }

    public System.Collections.Generic.Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Resource.EmbeddedFontResourceElement> EmbeddedFonts
    {
      get
      {
        if (this.results != null && this.results.Length > 3)
        {
          return ((System.Collections.Generic.Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Resource.EmbeddedFontResourceElement>)(this.results[3]));
        }
        return null;
      }
    }
  }
}
