using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues
{
    /// <summary>
    /// The kind of value an object value or answer value holds. The ADT names are the ones the
    /// answer values report.
    /// </summary>
    public enum ValueDataType
    {
        String,
        Integer,
        Decimal,
        Date,
        Time,
        ListOfIntegers,
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    [KnownType(typeof(StringObjectValue))]
    [KnownType(typeof(IntegerObjectValue))]
    [KnownType(typeof(DecimalObjectValue))]
    [KnownType(typeof(DateObjectValue))]
    [KnownType(typeof(TimeObjectValue))]
    [KnownType(typeof(ListOfIntegersObjectValue))]
    public abstract class BaseObjectValue
    {
        public abstract ValueDataType DataType { get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class StringObjectValue : BaseObjectValue
    {
        public override ValueDataType DataType { get { return ValueDataType.String; } }

        [DataMember]
        public string Value { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class IntegerObjectValue : BaseObjectValue
    {
        public override ValueDataType DataType { get { return ValueDataType.Integer; } }

        [DataMember]
        public int Value { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class DecimalObjectValue : BaseObjectValue
    {
        public override ValueDataType DataType { get { return ValueDataType.Decimal; } }

        [DataMember]
        public decimal Value { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class DateObjectValue : BaseObjectValue
    {
        public override ValueDataType DataType { get { return ValueDataType.Date; } }

        [DataMember]
        public DateTime Value { get; set; }
    }

    /// <summary>
    /// A time of day, as the time since midnight.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class TimeObjectValue : BaseObjectValue
    {
        public override ValueDataType DataType { get { return ValueDataType.Time; } }

        [DataMember]
        public TimeSpan Value { get; set; }
    }

    /// <summary>
    /// The chosen categories of a set or enumeration field.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ListOfIntegersObjectValue : BaseObjectValue
    {
        public override ValueDataType DataType { get { return ValueDataType.ListOfIntegers; } }

        [DataMember]
        public int[] Value { get; set; }
    }

    /// <summary>
    /// A range of allowed numbers; an open end is carried as decimal.MinValue or MaxValue.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class NumberRange
    {
        [DataMember]
        public decimal MinValue { get; set; }

        [DataMember]
        public decimal MaxValue { get; set; }
    }
}
