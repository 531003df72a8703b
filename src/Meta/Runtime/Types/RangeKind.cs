/*
 * Distinguishes a range that is a single value from ranges given by a minimum, a maximum, or both.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public enum RangeKind
  {
    Simple,
    MinValueRange,
    MaxValueRange,
    MinMaxRange
  }
}
