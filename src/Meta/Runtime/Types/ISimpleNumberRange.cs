/*
 * Describes a number range made of one single Decimal value.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface ISimpleNumberRange : INumberRange
  {
    Decimal Value { get; }
  }
}
