/*
 * Validates and converts classification codes written as dot-separated integers: TextToCodes turns
 * "3.12.7" into {3, 12, 7} and CodesToText joins it back. The string IsValid parses the text and
 * then applies the array check, which needs at least one element and no negative element. A
 * ClassificationDepth is created in the constructor so RequiredDepth is never null on a new
 * instance. The parse helpers are static and use the invariant culture.
 */
using System;
using System.Globalization;
using PritaNor.Blaise.Layout.Shared;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
    public class ClassificationPseudoType : ValueType<string>, IClassificationPseudoType
  {
        public ClassificationPseudoType()
        {
          RequiredDepth = new ClassificationDepth();
        }
      
        public const char Separator = '.';
        [DataMember]public ClassificationDepth RequiredDepth { get; set; }

        [DataMember][XmlIgnore][DisallowInExpression]
        public override DataType DataType { get { return DataType.Classification; } set { } }

       
        public override bool IsValid(string value)
        {
          if (!String.IsNullOrEmpty(value))
          {
            try
            {
              // Split and parse errors surface as the caught exceptions below, so a malformed
              // segment such as "3..7" or "3.x" yields false instead of throwing.
              return IsValid(TextToCodes(value));
            }
            catch (ArgumentException)
            {
            }
            catch (OverflowException)
            {
            }
            catch (FormatException)
            {
            }
          }
          return false;
        }

        public string TypeName { get; set; }
            public string LibraryFileName { get; set; }

        public static bool IsValid(int[] value)
        {
          // An empty array is invalid, and one negative element makes the whole array invalid; the
          // loop keeps going after that but never resets the flag.
          bool valid = value.GetLength(0) > 0;
          foreach (int element in value)
          {
            if (element < 0) valid = false;
          }
          return valid;
        }

        public static int[] TextToCodes(String value) 
        {
            if (String.IsNullOrEmpty(value))
            {
                return new int[0];
            }
            // Split always returns at least one piece, so a trailing dot gives an empty last
            // segment that Int32.Parse rejects with FormatException.
            string[] codes = value.Split(Separator);
            int[] result = new int[codes.GetUpperBound(0)+1]; 
            for (int index = codes.GetLowerBound(0); index <= codes.GetUpperBound(0); index++)
            {
                // Only leading white space is allowed and no sign, so " 12" parses while "-1" or
                // "12 " throws FormatException; negative codes can therefore only come in as
                // arrays.
                result[index] = Int32.Parse(codes[index], NumberStyles.AllowLeadingWhite, CultureInfo.InvariantCulture);
            }
            return result;
        }
        
        public static String CodesToText(int[] value)
        {
            // Separators go only between elements, so {3, 12, 7} becomes "3.12.7" and an empty
            // array gives an empty string.
            String result = "";
            foreach (int element in value)
            {
                if (result.Length > 0)
                {
                    result += Separator;
                }
                result += element.ToString(CultureInfo.InvariantCulture);
            }
            return result;
        }
    }
}
