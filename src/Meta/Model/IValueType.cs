/*
 * Gives a model type in the form of a ValueTypes.ValueType.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface IValueType
  {
    ValueTypes.ValueType GetValueType();
  }
}
