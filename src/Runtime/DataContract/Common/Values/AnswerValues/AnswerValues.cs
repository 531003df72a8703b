/*
 * Defines the answer contracts: an AnswerStatus enum, an abstract BaseAnswerValue carrying the
 * status and special answer, and six subclasses, one per ValueDataType, each holding a typed
 * object value from ObjectValues. Status says whether a value is there, AnswerDataType names the
 * subclass, and BaseValue reaches the value without a cast. The KnownType list on BaseAnswerValue
 * is what lets the serializer read each subclass where the base type is declared.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;

namespace PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues
{
    /// <summary>
    /// Whether an answer holds a value, a special answer or nothing. The later names are the ones
    /// other services use for the same three states.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum AnswerStatus
    {
        /// <summary>
        /// Empty is the first member, so its value is 0, which is the default an unset Status
        /// takes, including when the element is absent from the stream.
        /// </summary>
        [EnumMember] Empty,
        [EnumMember] Normal,
        [EnumMember] SpecialAnswer,

        /// <summary>
        /// These aliases carry no EnumMember, so they are not wire values of their own. Because
        /// each shares a value with a marked member, Filled is written as Normal and NoAnswer as
        /// Empty.
        /// </summary>
        NoAnswer = Empty,
        Valid = Normal, Answered = Normal, Available = Normal, Filled = Normal,
        SpecialValue = SpecialAnswer,

        // The names of Data.DataValues.AnswerStatus, which Runtime.Rules.BusinessLogic.DoAction maps onto these by name
        Response = Normal, Special = SpecialAnswer
    }

    /// <summary>
    /// The answer of one field: its status, the special answer when there is one, and the typed
    /// value in the subclass.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    [KnownType(typeof(StringAnswerValue))]
    [KnownType(typeof(IntegerAnswerValue))]
    [KnownType(typeof(DecimalAnswerValue))]
    [KnownType(typeof(DateAnswerValue))]
    [KnownType(typeof(TimeAnswerValue))]
    [KnownType(typeof(ListOfIntegersAnswerValue))]
    public abstract class BaseAnswerValue
    {
        [DataMember]
        public AnswerStatus Status { get; set; }

        [DataMember]
        public string SpecialAnswer { get; set; }

        /// <summary>
        /// Each subclass returns a constant here that matches the DataType of the object value it
        /// holds.
        /// </summary>
        public abstract ValueDataType AnswerDataType { get; }

        /// <summary>
        /// The typed value as its base type; null when none was sent.
        /// </summary>
        public abstract BaseObjectValue BaseValue { get; }
    }

    /// <summary>
    /// The subclasses differ only in the type of AnswerValue. A new value kind needs a subclass, a
    /// KnownType on BaseAnswerValue and a ValueDataType member.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class StringAnswerValue : BaseAnswerValue
    {
        public override ValueDataType AnswerDataType { get { return ValueDataType.String; } }

        [DataMember]
        public StringObjectValue AnswerValue { get; set; }

        /// <summary>
        /// Returns AnswerValue upcast, so it is null whenever no AnswerValue was sent, whatever the
        /// Status says.
        /// </summary>
        public override BaseObjectValue BaseValue { get { return AnswerValue; } }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class IntegerAnswerValue : BaseAnswerValue
    {
        public override ValueDataType AnswerDataType { get { return ValueDataType.Integer; } }

        [DataMember]
        public IntegerObjectValue AnswerValue { get; set; }

        public override BaseObjectValue BaseValue { get { return AnswerValue; } }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class DecimalAnswerValue : BaseAnswerValue
    {
        public override ValueDataType AnswerDataType { get { return ValueDataType.Decimal; } }

        [DataMember]
        public DecimalObjectValue AnswerValue { get; set; }

        public override BaseObjectValue BaseValue { get { return AnswerValue; } }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class DateAnswerValue : BaseAnswerValue
    {
        public override ValueDataType AnswerDataType { get { return ValueDataType.Date; } }

        [DataMember]
        public DateObjectValue AnswerValue { get; set; }

        public override BaseObjectValue BaseValue { get { return AnswerValue; } }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class TimeAnswerValue : BaseAnswerValue
    {
        public override ValueDataType AnswerDataType { get { return ValueDataType.Time; } }

        [DataMember]
        public TimeObjectValue AnswerValue { get; set; }

        public override BaseObjectValue BaseValue { get { return AnswerValue; } }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ListOfIntegersAnswerValue : BaseAnswerValue
    {
        public override ValueDataType AnswerDataType { get { return ValueDataType.ListOfIntegers; } }

        /// <summary>
        /// The whole answer arrives as one ListOfIntegersObjectValue wrapping an int array, not as
        /// an array of integer object values.
        /// </summary>
        [DataMember]
        public ListOfIntegersObjectValue AnswerValue { get; set; }

        public override BaseObjectValue BaseValue { get { return AnswerValue; } }
    }
}
