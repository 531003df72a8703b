/*
 * Base for value types whose values have a text form: subclasses supply TextToValue and
 * ValueToText, and the string IsValid parses first, then applies the typed IsValid.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
  public abstract class ConvertibleValueType<T> : ValueType<T>, IConvertibleValueType<T>
  {
        protected ConvertibleValueType() { }

        public abstract T TextToValue(String value);
        public abstract String ValueToText(T value);


      public bool IsValid(string value)
        {
            try
            {
                // Parse failures of the three caught kinds count as invalid; any other exception
                // propagates to the caller.
                return IsValid(TextToValue(value));
            }
            catch (ArgumentException) { }
            catch (FormatException) { }
            catch (OverflowException) { }
            return false;
        }
    }
}
