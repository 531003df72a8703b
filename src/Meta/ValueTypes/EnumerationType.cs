/*
 * Enumeration values are integer codes, valid only when they equal the code of one of the
 * categories in the list; text conversion is plain invariant-culture integer parsing and
 * formatting.
 */
using System;
using System.Xml.Schema;
using PritaNor.Blaise.Layout.Shared;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Globalization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
  public class EnumerationType : ConvertibleValueType<Int32>, IEnumerationType
  {
        public EnumerationType()
        {
            Categories = new List<Category>();
        }

        [DataMember]public List<Category> Categories { get; set; }

        [DataMember][XmlIgnore][DisallowInExpression]
        public override DataType DataType { get { return DataType.Enumeration; } set { } }

        public override Int32 TextToValue(String value)
        {
            // Leading white space is allowed but no sign or trailing space, so " 2" parses while
            // "-2" and "2 " throw FormatException.
            return Int32.Parse(value, NumberStyles.AllowLeadingWhite, CultureInfo.InvariantCulture);
        }
        
        public override String ValueToText(Int32 value)
        {
            return (value).ToString(CultureInfo.InvariantCulture);
        }

        public override bool IsValid(Int32 value)
        {
            bool valid = false;
            // A null category list or a negative code is invalid; otherwise a linear search stops
            // at the first category with the same code, so repeated codes in the list do not
            // change the result.
            if (Categories != null && value >= 0)
            {
              int index = 0;
              while (!valid && index < Categories.Count)
              {
                valid = (Categories[index].Code == value);
                index++;
              }
            }
            return valid;
        }
  }
}
