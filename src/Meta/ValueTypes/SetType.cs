/*
 * A set type whose values are arrays of enumeration codes from its member type, with an optional
 * maximum number of members. Text is split on dashes or spaces and each piece is parsed by the
 * member type, while ValueToText joins codes with dashes. IsValid needs a non-empty array within
 * the cardinality whose codes are all valid categories and all distinct. The GetValidationResult
 * overloads repeat these checks to report which rule failed and the offending code.
 */
using System;
using PritaNor.Blaise.Layout.Shared;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
  public class SetType : ConvertibleValueType<Int32[]>, ISetType
  {
      public SetType()
      {
        MemberType = new EnumerationType();
        Cardinality = new OptionalInteger();
      }

      [DataMember] public OptionalInteger Cardinality { get; set; }
      
      
      public bool ShouldSerializeCardinality()
      {
        return Cardinality.HasValue;
      }
      int? ISetType.Cardinality 
      { 
        get {return Cardinality.ToInt();} 
        set {Cardinality = new OptionalInteger(value);}
      }


      [DataMember] public EnumerationType MemberType { get; set; }

      [DataMember][XmlIgnore][DisallowInExpression]
      public override DataType DataType { get { return DataType.Set; } set { } }


        public override Int32[] TextToValue(String value)
        {
          if (String.IsNullOrEmpty(value))
          {
            return new Int32[0];
          }
          
          // Both separators are accepted, so "1-3 5" gives {1, 3, 5}; two separators in a row
          // leave an empty piece that the member parse rejects with FormatException.
          String[] elements = value.Split('-', ' ');
            Int32[] result = new Int32[elements.GetUpperBound(0) + 1]; 
            // Without a member type the array keeps its zero entries.
            if (MemberType != null)
            {
                for (int index = elements.GetLowerBound(0); index <= elements.GetUpperBound(0); index++)
                {
                    result[index] = MemberType.TextToValue(elements[index]);
                }
            }
            return result;
        }
        
        public override String ValueToText(Int32[] value)
        {
            String result = "";
            // Codes are joined by dashes only, so {1, 3, 5} becomes "1-3-5"; a null member type
            // gives an empty string.
            if (MemberType != null)
            {
                for (int index = value.GetLowerBound(0); index <= value.GetUpperBound(0); index++)
                {
                    if (index > value.GetLowerBound(0))
                    {
                        result += "-";
                    }
                    result += MemberType.ValueToText(value[index]);
                }
            }
            return result;
        }

        public override bool IsValid(Int32[] value)
        {
            // An empty array or a missing member type is invalid; with Cardinality 2 the array {1,
            // 3, 5} fails before any member is checked.
            bool valid = (MemberType != null && value.GetLength(0) > 0);
            if (valid && Cardinality.HasValue)
            {
                valid = (value.GetLength(0) <= Cardinality.Value);
            }
            var checkedAlready = new List<int>();
            // The loop stops at the first code that is not a category or was already seen, so {1,
            // 1} fails on its second element.
            for (int index = value.GetLowerBound(0); valid && index <= value.GetUpperBound(0); index++)
            {
                valid = MemberType.IsValid(value[index]);
                if (valid)
                {
                  if (checkedAlready.IndexOf(value[index])<0)
                  {
                    checkedAlready.Add(value[index]);
                  }
                  else
                    valid = false;  
                }
            }
            return valid;
        }
        
    public bool GetValidationResult(string value, out SetValidationResult result, out string invalidValue)
    {
      try
      {
        // Parse failures below report the whole input text as the invalid value, not the single
        // piece that failed.
        int[] values = TextToValue(value);
        return GetValidationResult(values, out result, out invalidValue);
      }
      catch (ArgumentException)
      {
      result = SetValidationResult.InvalidValue;
      invalidValue = value;
      return false;  
      }
      catch (FormatException)
      {
        result = SetValidationResult.InvalidValue;
        invalidValue = value;
        return false;  
      }
      catch (OverflowException)
      {
        result = SetValidationResult.InvalidValue;
        invalidValue = value;
        return false;
      }
    }

    public bool GetValidationResult(Int32[] value, out SetValidationResult result, out string invalidValue)
    {
      // The outputs start as success, so an array that passes IsValid returns true with Correct
      // and an empty invalid value.
      invalidValue = String.Empty;
      result = SetValidationResult.Correct;
      if (IsValid(value))
        return true;

      // Rules are reported in a fixed order: too many values first, then the first invalid or
      // duplicate code found scanning left to right.
      if (Cardinality.HasValue && value.GetLength(0) > Cardinality.Value)
      {
        result = SetValidationResult.TooManyValues;
        return false;
      }
     
      var checkedAlready = new List<int>();
      bool valid = true;
      for (int index = value.GetLowerBound(0); valid && index <= value.GetUpperBound(0); index++)
      {
        valid = MemberType.IsValid(value[index]);
        if (!valid)
        {
          result = SetValidationResult.InvalidValue;
          // For {1, 9} where 9 is not a category code, result becomes InvalidValue and
          // invalidValue "9".
          invalidValue = value[index].ToString();
        }
        else
          if (checkedAlready.IndexOf(value[index]) >= 0)
          {
            result = SetValidationResult.DuplicateValue;
            invalidValue = value[index].ToString();
            valid = false;
          }
          else
            checkedAlready.Add(value[index]);
      }
      // Reaching this point means IsValid already failed, so false is returned.
      return false;
    }

    public IEnumerationType GetMemberType()
    {
      return MemberType;
    }
  }
}
