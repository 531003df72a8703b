/*
 * Describes a composed value type whose values are Int32 arrays, with an optional cardinality.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface ISetType : IValueType<Int32[]>, IComposedType
  {
    Int32? Cardinality { get; }
  }
}
