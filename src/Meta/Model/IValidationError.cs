/*
 * Validation message that also carries the index of the child it concerns.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface IValidationError : IValidationMessage
  {
    int ChildIndex
    {
      get;
    }
  }
}
