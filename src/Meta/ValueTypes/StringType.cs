/*
 * A string type with an optional maximum length; IsValid accepts any non-null string and does not
 * compare its length with MaxLength.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using PritaNor.Blaise.Layout.Shared;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
    public class StringType : ValueType<String>, IStringType
    {
      public StringType()
      {
        MaxLength = new OptionalInteger();
      }

      [DataMember]public OptionalInteger MaxLength { get; set; }

      /// <summary>
      /// Lets XmlSerializer leave out an unspecified MaxLength.
      /// </summary>
      public bool ShouldSerializeMaxLength()
      {
        return MaxLength.HasValue;
      }

      [DataMember][XmlIgnore][DisallowInExpression]
      public override DataType DataType { get { return DataType.String; } set { } }

      public override bool IsValid(string value)
      {
        return (value != null);
      }

      /// <summary>
      /// Interface view as a nullable int; assigning null stores an unspecified length.
      /// </summary>
      int? IStringType.MaxLength 
      { 
        get {return MaxLength.ToInt();} 
        set {MaxLength = new OptionalInteger(value);}
      }
    }
}
