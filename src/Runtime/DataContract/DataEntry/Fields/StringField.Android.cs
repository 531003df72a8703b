/*
 * String-field contracts for three namespace versions. Each fixes FieldType to String, carries an
 * optional maximum length and narrows the inherited answer to a StringAnswerValue.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
    using PritaNor.Blaise.Runtime.DataContract.Common.Values;
    using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2015/11")]
    public class StringField201511 : BaseField201511, IStringField
    {
        /// <summary>
        /// No DataMember here; the constant follows from the class itself.
        /// </summary>
        public override FieldDefinitionType FieldType => FieldDefinitionType.String;

        /// <summary>
        /// Nullable, so a message without the element leaves it null rather than zero.
        /// </summary>
        [DataMember]
        public int? MaxLength { get; set; }

        [DataMember]
        public new StringAnswerValue Answer
        {
            // The as-cast yields null instead of throwing when _answer holds any other answer
            // type, e.g. a TimeAnswerValue.
            get { return _answer as StringAnswerValue; }
            set { _answer = value; }
        }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2016/03")]
    public class StringField201603 : BaseField201603, IStringField
    {
        public override FieldDefinitionType FieldType => FieldDefinitionType.String;

        [DataMember]
        public int? MaxLength { get; set; }

        [DataMember]
        public new StringAnswerValue Answer
        {
            get { return _answer as StringAnswerValue; }
            set { _answer = value; }
        }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2016/06")]
    public class StringField201606 : BaseField201606, IStringField
    {
        public override FieldDefinitionType FieldType => FieldDefinitionType.String;

        [DataMember]
        public int? MaxLength { get; set; }

        [DataMember]
        public new StringAnswerValue Answer
        {
            get { return _answer as StringAnswerValue; }
            set { _answer = value; }
        }
    }
}
