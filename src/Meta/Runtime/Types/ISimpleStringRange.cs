/*
 * Describes a string range made of one single String value.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface ISimpleStringRange : IStringRange
  {
    String Value { get; }
  }
}
