#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Linq;
  using System.Runtime.Serialization;


  /// <summary>
  /// Represents a request from the client to the server to go to the page on which a certain field is located.
  /// </summary>
  public interface IGoToFieldPageAction : IPageResponseAction
  {
    /// <summary>
    /// Gets or sets the name of the field on whose layout set page the interviewer is requested to go to.
    /// </summary>
    string FieldName { get; set; }
  }
}
