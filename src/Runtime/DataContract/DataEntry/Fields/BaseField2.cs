using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
    /// <summary>
    /// Base (abstract) class for DataContracts of Blaise Fields.
    /// </summary>
    /// <remarks>
    /// This class is suitable as a base class for Blaise Date fields, Blaise Time fields and Blaise String Fields.
    /// </remarks>
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IntegerField2))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NumberField2))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StringField2))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SetField2))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ClassificationField2))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EnumerationField2))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimeField2))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DateField2))]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DoubleField2))]
    public abstract class BaseField2 : IBaseField, IHasLookupInformation, IHasGetLookupInformation
    {
        // ReSharper disable once InconsistentNaming
        protected BaseAnswerValue _answer;

        /// <summary>
        /// Abstract and not serialized in this version. The concrete subclass, resolved through the
        /// KnownType list, fixes the value.
        /// </summary>
        public abstract FieldDefinitionType FieldType { get; }

        /// <summary>
        /// A new BasicFieldDefinition is built on every read from Name and FieldType, so changes to
        /// Name show up in later reads.
        /// </summary>
        public BasicFieldDefinition BasicFieldDefinition
        {
            get { return new BasicFieldDefinition(Name, FieldType); }
        }

        /// <summary>
        /// The raw answer stored by the subclass's typed Answer property, or null while no answer
        /// has been set.
        /// </summary>
        public BaseAnswerValue GetBaseAnswer()
        {
            return _answer;
        }
        /// <summary>
        /// Exposes LookupInformation through the IHasGetLookupInformation interface without copying
        /// it.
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
        public EditMode EditMode { get; set; }

        /// <summary>
        /// The lookup mode to apply to a field.
        /// </summary>
        [DataMember]
        public LookupInformation LookupInformation { get; set; }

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
    }
}
