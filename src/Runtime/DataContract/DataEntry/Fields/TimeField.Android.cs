/*
 * Time-field contracts for five namespace versions, each fixing FieldType to Time and narrowing
 * the inherited answer to a TimeAnswerValue. The earliest derives from BaseField and serializes
 * FieldType. The later ones derive from versioned bases and give FieldType no DataMember.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
    using PritaNor.Blaise.Runtime.DataContract.Common.Values;
    using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/03")]
    public class TimeField : BaseField, ITimeField
    {
        /// <summary>
        /// Serialized so Time appears in the message. DataContractSerializer requires a setter on
        /// data-member properties, so one is present; it discards any incoming value, so a
        /// deserialized TimeField still reports Time.
        /// </summary>
        [DataMember]
        public override FieldDefinitionType FieldType
        {
            get { return FieldDefinitionType.Time; }
            set { }
        }

        /// <summary>
        /// Hides the base Answer; the setter stores any TimeAnswerValue, including null, into the
        /// inherited _answer field.
        /// </summary>
        [DataMember]
        public new TimeAnswerValue Answer
        {
            // Returns null rather than throwing when _answer holds a non-time answer.
            get { return _answer as TimeAnswerValue; }
            set { _answer = value; }
        }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2015/06")]
    public class TimeField2 : BaseField2, ITimeField
    {
        /// <summary>
        /// Expression-bodied, with no setter and no DataMember, unlike TimeField; this and the
        /// later versions never write FieldType.
        /// </summary>
        public override FieldDefinitionType FieldType => FieldDefinitionType.Time;

        [DataMember]
        public new TimeAnswerValue Answer
        {
            // Same cast as in TimeField: null for a stored answer of any other type.
            get { return _answer as TimeAnswerValue; }
            set { _answer = value; }
        }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2015/11")]
    public class TimeField201511 : BaseField201511, ITimeField
    {
        public override FieldDefinitionType FieldType => FieldDefinitionType.Time;

        [DataMember]
        public new TimeAnswerValue Answer
        {
            get { return _answer as TimeAnswerValue; }
            set { _answer = value; }
        }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2016/03")]
    public class TimeField201603 : BaseField201603, ITimeField
    {
        public override FieldDefinitionType FieldType => FieldDefinitionType.Time;

        [DataMember]
        public new TimeAnswerValue Answer
        {
            get { return _answer as TimeAnswerValue; }
            set { _answer = value; }
        }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2016/06")]
    public class TimeField201606 : BaseField201606, ITimeField
    {
        /// <summary>
        /// Same Time constant as the earlier versions, here for the 2016/06 namespace.
        /// </summary>
        public override FieldDefinitionType FieldType => FieldDefinitionType.Time;

        [DataMember]
        public new TimeAnswerValue Answer
        {
            get { return _answer as TimeAnswerValue; }
            set { _answer = value; }
        }
    }
}
