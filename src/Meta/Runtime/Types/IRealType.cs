/*
 * Describes a decimal-valued number type that may limit how many decimals it has.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface IRealType : INumberType, IValueType<decimal>
  {
    Int32? Decimals { get; }
  }
}
