/*
 * Represents one named key of a record, built from a key definition whose field names are resolved
 * against the record on first use. Reading KeyValue joins each field's key text and gives empty if
 * any field has none. Writing it slices a joined string back into the fields, taking from each the
 * width of its padded key text. The static GetKeyValue overload formats an expression value into
 * the same fixed-width key text straight from a value type, with no data field involved.
 */
using System;
using System.Text;
using System.Collections.Generic;

using PritaNor.Blaise.Data;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;
using ValueTypes = PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal class Key : IKey, IIdentifiableObject
  {
    private IKeyDefinition _definition;

    private IDataRecord _record;

    /// <summary>
    /// Null until Fields is first read; the field list is then built once and reused.
    /// </summary>
    private UniqueDataFieldCollection _fields = null;

    internal const int MAX_NUMBER_SIZE = 18;

    internal Key(IDataRecord record, IKeyDefinition definition)
    {
      this._record = record;
      this._definition = definition;
    }

    public string Name
    {
      get { return _definition.Name; }
    }

    public IDataFieldCollection Fields
    {
      get
      {
        if (_fields == null)
        {
          _fields = new UniqueDataFieldCollection();
          foreach (Meta.Runtime.Expressions.INameExpression fieldname in _definition.Fields)
          {
            // Each name expression is turned into text and looked up in the record; the result is
            // cast with as before being added.
            _fields.Add(_record.GetField(((Meta.Runtime.Expressions.IExpression)fieldname).ToString()) as IDataField);
          }
        }
        return _fields;
      }
    }

    string IIdentifiableObject.Key
    {
      get { return this.Name; }
    }

    /// <summary>
    /// Always throws; the key is the name of the key definition.
    /// </summary>
    void IIdentifiableObject.SetKey(string value)
    {
      throw new NotImplementedException();
    }

    public string KeyValue
    {
      get
      {
        StringBuilder sb = new StringBuilder();
        // A single field without key text empties the whole key; for example, fields giving "12"
        // and "" yield "" rather than "12".
        bool AllFieldsFilled = true;

        foreach (IDataField field in Fields)
        {
          string keyvalue = GetKeyValue(field);

          if (!string.IsNullOrEmpty(keyvalue))
          {
            sb.Append(keyvalue);
          }
          else
          {
            AllFieldsFilled = false;
          }
        }

        if (AllFieldsFilled)
        {
          return sb.ToString();
        }
        else
        {
          return string.Empty;
        }
      }

      set
      {
        // Null or empty input changes nothing; no field is cleared.
        if (!string.IsNullOrEmpty(value))
        {
          int pos = 0;
          foreach (IDataField field in Fields)
          {
            // Fields beyond the end of the input are left as they were; for example, with widths 4
            // and 6 and an input of length 4, only the first field is assigned.
            if (pos < value.Length)
            {
              string inputvalue = null;
              int fieldvaluelength = 0;

              // Each field's width is the length of GetKeyValue(true), the padded key text of its
              // current value, and the field consumes that many characters; a data type not listed
              // leaves the width at 0, so pos does not move.
              switch (field.Value.DataType)
              {
                case Meta.ValueTypes.DataType.Date:
                  fieldvaluelength = (field.Value as DataValue<DateTime>).GetKeyValue(true).Length;
                  inputvalue = value.Substring(pos, fieldvaluelength);
                  field.Value.Assign(inputvalue);
                  break;

                case Meta.ValueTypes.DataType.Time:
                  fieldvaluelength = (field.Value as DataValue<DateTime>).GetKeyValue(true).Length;
                  inputvalue = value.Substring(pos, fieldvaluelength);
                  field.Value.Assign(inputvalue);
                  break;

                case Meta.ValueTypes.DataType.Integer:
                  fieldvaluelength = (field.Value as DataValue<decimal>).GetKeyValue(true).Length;
                  inputvalue = value.Substring(pos, fieldvaluelength);
                  field.Value.Assign(inputvalue);
                  break;

                case Meta.ValueTypes.DataType.Real:
                  fieldvaluelength = (field.Value as DataValue<decimal>).GetKeyValue(true).Length;
                  inputvalue = value.Substring(pos, fieldvaluelength);
                  field.Value.Assign(inputvalue);
                  break;

                case Meta.ValueTypes.DataType.Enumeration:
                  fieldvaluelength = (field.Value as DataValue<int>).GetKeyValue(true).Length;
                  inputvalue = value.Substring(pos, fieldvaluelength);
                  field.Value.Assign(inputvalue);
                  break;

                case Meta.ValueTypes.DataType.Set:
                  fieldvaluelength = (field.Value as DataValue<int[]>).GetKeyValue(true).Length;
                  inputvalue = value.Substring(pos, fieldvaluelength);
                  field.Value.Assign(inputvalue);
                  break;

                case Meta.ValueTypes.DataType.Classification:
                  fieldvaluelength = (field.Value as DataValue<string>).GetKeyValue(true).Length;
                  inputvalue = value.Substring(pos, fieldvaluelength);
                  field.Value.Assign(inputvalue);
                  break;

                case Meta.ValueTypes.DataType.String:
                  fieldvaluelength = (field.Value as DataValue<string>).GetKeyValue(true).Length;
                  // Only string fields drop trailing pad spaces before assignment.
                  inputvalue = value.Substring(pos, fieldvaluelength).TrimEnd();
                  field.Value.Assign(inputvalue);
                  break;
              }
              pos += fieldvaluelength;
            }
          } //End foreach
        }
      }
    }

    /// <summary>
    /// DataValue of T returns empty here unless the field holds a response, which is what makes
    /// KeyValue empty for an unfilled key.
    /// </summary>
    internal static string GetKeyValue(IDataField field)
    {
      return (field.Value as NotifyOutOfRangeDataValue).KeyValue;
    }

    public IKeyDefinition Definition { get { return _definition; } }

    internal static string GetKeyValue(IExpressionValue value, ValueTypes.IValueType valueType)
    {
      PritaNor.Blaise.Meta.ValueTypes.DataType typeName = valueType.DataType;

      switch (typeName)
      {
        case PritaNor.Blaise.Meta.ValueTypes.DataType.Date:
          return (valueType as ValueTypes.IDateType).ToKeyValue(Convert.ToDate(value));
        case PritaNor.Blaise.Meta.ValueTypes.DataType.Time:
          return (valueType as ValueTypes.ITimeType).ToKeyValue(Convert.ToTime(value));
        case PritaNor.Blaise.Meta.ValueTypes.DataType.Real:
          return (valueType as ValueTypes.IRealType).ToKeyValue(Convert.ToReal(value));
        case PritaNor.Blaise.Meta.ValueTypes.DataType.Integer:
          return (valueType as ValueTypes.IIntegerType).ToKeyValue(Convert.ToInteger(value));
        case PritaNor.Blaise.Meta.ValueTypes.DataType.Enumeration:
          // Enumeration and classification keys are right-aligned with spaces to KeyLength, and
          // longer text is not cut; for example, ordinal 3 with KeyLength 2 gives " 3".
          return Convert.ToEnumeration(value).ToString().PadLeft((valueType as ValueTypes.IEnumerationType).KeyLength);
        case PritaNor.Blaise.Meta.ValueTypes.DataType.Classification:
          return Convert.ToClassification(value).PadLeft((valueType as ValueTypes.IClassificationType).KeyLength);
        case PritaNor.Blaise.Meta.ValueTypes.DataType.String:
          ValueTypes.IStringType stringType = valueType as ValueTypes.IStringType;

          // Shorter strings are padded on the right and longer ones cut to MaxLength; for example,
          // MaxLength 5 turns "ab" into "ab   " and "abcdefg" into "abcde". Without MaxLength, or
          // for an unlisted type, the result is empty.
          if (stringType.MaxLength.HasValue)
          {
            string stringValue = Convert.ToString(value);
            int stringtypeLength = stringType.MaxLength.Value;

            if (stringValue.Length < stringtypeLength)
              return stringValue.PadRight(stringType.MaxLength.GetValueOrDefault());
            else
              return stringValue.Substring(0, stringtypeLength);
          }
          break;
        default:
          break;
      }

      return string.Empty;
    }
  }
}
