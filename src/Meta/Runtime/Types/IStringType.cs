/*
 * A string value type with an optional MaxLength and a method that may cut a value, telling the
 * caller through cutOff whether it did.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface IStringType : IValueType<string>
  {
    Int32? MaxLength { get; }

    string CutOffValueIfNeeded(string value, bool checkForCutOff, out bool cutOff);
  }
}
