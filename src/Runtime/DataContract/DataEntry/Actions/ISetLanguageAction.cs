#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Linq;
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;


  /// <summary>
  /// Represents a request from the client to the server to set the active Language.
  /// </summary>
  public interface ISetLanguageAction : IPageResponseAction
  {
    /// <summary>
    /// Gets or sets the UI language that should be used.
    /// </summary>
    string LanguageName {get; set;}
  }
}
