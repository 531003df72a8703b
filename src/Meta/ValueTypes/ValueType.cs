/*
 * Root of the value type hierarchy. The non-generic base carries the DataType tag and names the
 * concrete types and helper types that the data contract and XML serializers must know when
 * handling a ValueType reference. The generic base adds a typed IsValid that each concrete type
 * implements.
 */
using System;
using PritaNor.Blaise.Layout.Shared;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  /// <summary>
  /// A new concrete value type needs both a KnownType and an XmlInclude entry here, or the
  /// serializers cannot handle it through a ValueType reference.
  /// </summary>
  [DataContract]
  [KnownType(typeof(StringType))]
  [KnownType(typeof(DateType))]
  [KnownType(typeof(EnumerationType))]
  [KnownType(typeof(ClassificationPseudoType))]
  [KnownType(typeof(IntegerType))]
  [KnownType(typeof(RealType))]
  [KnownType(typeof(SetType))]
  [KnownType(typeof(TimeType))]
  [KnownType(typeof(RangeLimitKind))]
  [KnownType(typeof(RangeLimit))]
  [KnownType(typeof(OptionalIntegerKind))]
  [KnownType(typeof(OptionalInteger))]
  [KnownType(typeof(Category))]
  [KnownType(typeof(NumberRange))]
  [XmlInclude(typeof(StringType))]
  [XmlInclude(typeof(DateType))]
  [XmlInclude(typeof(EnumerationType))]
  [XmlInclude(typeof(ClassificationPseudoType))]
  [XmlInclude(typeof(IntegerType))]
  [XmlInclude(typeof(RealType))]
  [XmlInclude(typeof(SetType))]
  [XmlInclude(typeof(TimeType))]
  [XmlInclude(typeof(RangeLimit))]
  [XmlInclude(typeof(RangeLimitKind))]
  [XmlInclude(typeof(OptionalInteger))]
  [XmlInclude(typeof(OptionalIntegerKind))]
  [XmlInclude(typeof(Category))]
  [XmlInclude(typeof(NumberRange))]
  public abstract class ValueType
  {
    protected ValueType() { }

    /// <summary>
    /// The concrete types shown return a fixed tag and have empty setters, so assigning a different
    /// kind has no effect.
    /// </summary>
    [XmlIgnore][DataMember]public abstract DataType DataType {get; set;}
  }

  [DataContract]
  public abstract class ValueType<T> : ValueType, IValueType<T>
  {
    protected ValueType() { }

    public abstract bool IsValid(T value);
  }
}
