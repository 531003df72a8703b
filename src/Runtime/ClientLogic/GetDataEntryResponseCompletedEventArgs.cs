/*
 * Exposes the object array returned by data entry calls as typed properties, each of which reads
 * one fixed slot and casts it. Slots 0 to 7 hold render state, control, computable property
 * definitions, local rules, key value, shortcuts, instrument URL and client kind. The same array
 * is read again for search and stream results, where slot 0 and later slots mean something else.
 * For any one array, only the properties that match the call which produced it give meaningful
 * values.
 */
namespace PritaNor.Blaise.Runtime.ClientLogic
{
  using System;
  using System.ComponentModel;

  using static Blaise.Constants.WebDataEntryClients;
  using Blaise.Data.DataValues;
  using Blaise.Data.Shared;
  using Blaise.Layout.RenderInformation;
  using Blaise.Runtime.DataContract.DataEntry;
  using Blaise.Runtime.DataContract.DataEntry2.Controls;

  using Meta.ValueTypes;

  public class GetDataEntryResponseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    /// <summary>
    /// Stored as given; a null or short array makes the getters fall back to null or a default.
    /// </summary>
    private object[] results;
    public GetDataEntryResponseCompletedEventArgs(
            object[] results,
            System.Exception exception,
            bool cancelled,
            object userState)
      : base(exception, cancelled, userState)
    {
      this.results = results;
    }

    public PritaNor.Blaise.Layout.RenderInformation.RenderState NewState
    {
      get
      {
        // Each getter checks that the array is long enough for its index before casting, so a
        // shorter array from another call returns null instead of raising
        // IndexOutOfRangeException.
        if (this.results != null && this.results.Length > 0)
        {
          return ((PritaNor.Blaise.Layout.RenderInformation.RenderState)(this.results[0]));
        }
        return null;
      }
    }

    public PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControl Control
    {
      get
      {
        if (this.results != null && this.results.Length > 1)
        {
          return ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControl)(this.results[1]));
        }
        return null;
      }
    }

    public PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.IComputablePropertyDefinition[] ComputablePropertyDefinitions
    {
      get
      {
        if (this.results != null && this.results.Length > 2)
        {
          return ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.IComputablePropertyDefinition[])(this.results[2]));
        }
        return null;
      }
    }

    public IRulesContainer LocalRules
    {
      get
      {
        if (this.results != null && this.results.Length > 3)
        {
          return ((IRulesContainer)(this.results[3]));
        }
        return null;
      }
    }

    public string KeyValue
    {
      get
      {
        if (this.results != null && this.results.Length > 4)
        {
          return ((string)(this.results[4]));
        }
        return null;
      }
    }

    public IShortcutsContainer Shortcuts
    {
      get
      {
        if (this.results != null && this.results.Length > 5)
        {
          return ((IShortcutsContainer)(this.results[5]));
        }
        return null;
      }
    }

    public string InstrumentURL
    {
      get
      {
        if (this.results != null && this.results.Length > 6)
        {
          return ((string)(this.results[6]));
        }
        return null;
      }
    }

    public WebDataEntryClient WebDataEntryClient
    {
      get
      {
        // WebDataEntryClient is a value type, so the fallback is its default value, not null.
        if (this.results != null && this.results.Length > 7)
        {
          return ((WebDataEntryClient)(this.results[7]));
        }
        return default(WebDataEntryClient);
      }

    }

    /// <summary>
    /// obtain the result of a call to GetSearchResult
    /// </summary>
    /// <returns>SearchResult</returns>
    public ISearchResult SearchResult
    {
      get
      {
        // Reads the same slot 0 as NewState, so this only has meaning for arrays from a search
        // call; a slot holding something that is not an ISearchResult throws InvalidCastException.
        if (this.results != null && results.Length > 0)
        {
          return (ISearchResult)results[0];
        }
        return null;
      }
    }

    /// <summary>
    /// obtain the result of a call to GetStreamResult.
    /// </summary>
    /// <returns>byte[]</returns>
    public byte[] StreamData
    {
      get
      {
        // Unlike the earlier getters, the type test makes a slot of the wrong type return null
        // instead of throwing, which matters because slot 0 is shared with NewState and
        // SearchResult.
        if (this.results != null && results.Length > 0 && results[0] is byte[])
        {
          return (byte[])results[0];
        }
        return null;
      }
    }

    /// <summary>
    /// obtain the result of a call to GetStreamResult.
    /// </summary>
    /// <returns>string</returns>
    public string OutputFileName
    {
      get
      {
        // Slot 1 is also read as Control; the type test keeps a control object from being returned
        // here.
        if (this.results != null && results.Length > 1 && results[1] is string)
        {
          return (string)results[1];
        }
        return null;
      }
    }

    /// <summary>
    /// obtain the result of a call to GetStreamResult.
    /// </summary>
    /// <returns>string</returns>
    public string SuccessMessage
    {
      get
      {
        // Slot 2 is shared with ComputablePropertyDefinitions; a value that is not a string gives
        // null.
        if (this.results != null && results.Length > 2 && results[2] is string)
        {
          return (string)results[2];
        }
        return null;
      }
    }
  }
}
