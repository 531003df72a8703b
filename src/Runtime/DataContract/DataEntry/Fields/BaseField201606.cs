using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using BasicFieldDefinition = PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
    /// <summary>
    /// Base (abstract) class for DataContracts of Blaise Fields.
    /// </summary>
    /// <remarks>
    /// This class is suitable as a base class for Blaise Date fields, Blaise Time fields and Blaise String Fields.
    /// </remarks>
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DateField201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DoubleField201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SetField201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IntegerField201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StringField201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ClassificationField201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimeField201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EnumerationField201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NumberField201606))]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public abstract class BaseField201606 : IBaseField, IHasOrigin, IHasLookupInformation201606, IHasGetLookupInformation
    {
        // ReSharper disable once InconsistentNaming
        protected BaseAnswerValue _answer;

        /// <summary>
        /// Getter-only and not serialized. A concrete 2016/06 field has to be in the KnownType list
        /// above to round-trip.
        /// </summary>
        public abstract BasicFieldDefinition.FieldDefinitionType FieldType { get; }

        /// <summary>
        /// A fresh BasicFieldDefinition on each read, built from Name and FieldType.
        /// </summary>
        public BasicFieldDefinition.BasicFieldDefinition BasicFieldDefinition
        {
            get { return new BasicFieldDefinition.BasicFieldDefinition(Name, FieldType); }
        }

        /// <summary>
        /// Returns the shared backing answer as set by the subclass's typed Answer property.
        /// </summary>
        public BaseAnswerValue GetBaseAnswer()
        {
            return _answer;
        }

        /// <summary>
        /// The 2016/06 version stores LookupInformation201606 but still hands it out as
        /// ILookupInformation, so callers of the shared interface keep working.
        /// </summary>
        public ILookupInformation GetLookupInformation()
        {
            return LookupInformation;
        }

        /// <summary>
        /// Name of the field.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The list of strings that can appear as "special answers" during using the field.<br />
        /// If there are no special answers possible in this field, this property will be 'null'.
        /// </summary>
        ///<remarks>
        /// A returned string is a member of the list of "special answers" that can appear for a Blaise Field. The explanation
        /// of the set of possible special char(C) plus interpretation of the char(C), the returned strings can include:<br />
        /// - '' (an empty string)<br />
        /// - 'Refused'<br />
        /// - 'DontKnow'<br />
        /// - 'Conflict'<br />
        /// - 'Error'
        /// - a member of the set of strings that are defined in the definition of the enumeration type of the field.
        /// </remarks>
        [DataMember]
        public IEnumerable<string> AllowedSpecialAnswers { get; set; }

        /// <summary>
        /// The list of additional information that can be displayed on the field in a character based user interface.<br />
        /// This includes the question-texts associated with the field, the text associated with any error produces by going to this field, etc...<br />
        /// If there is no additional information that can be displayed on the field, this property will be 'null'.
        /// </summary>
        [DataMember]
        public IEnumerable<RoleText> Texts { get; set; }

        /// <summary>
        /// The edit mode to apply to a field.
        /// </summary>
        [DataMember]
        public BasicFieldDefinition.EditMode EditMode { get; set; }

        /// <summary>
        /// The lookup mode to apply to a field.
        /// </summary>
        [DataMember]
        public LookupInformation201606 LookupInformation { get; set; }

        /// <summary>
        /// The values of field's properties (PROPERTIES block in Blaise).
        /// </summary>
        [DataMember]
        public IEnumerable<FieldPropertyData> FieldPropertyValues { get; set; }

        /// <summary>
        /// Returns if the field is defined with the CRITICAL data qualifier.
        /// </summary>
        [DataMember]
        public bool IsCritical { get; set; }

        /// <summary>
        /// Returns if the field is defined with the REQUIRED data qualifier.
        /// </summary>
        [DataMember]
        public bool IsRequired { get; set; }

        /// <summary>
        /// The origin of the field for aggregated DMs. Empty for DMs that are not aggregated.
        /// </summary>
        [DataMember]
        public FieldOrigin Origin { get; set; }
    }
}
