/*
 * Declares the data contract types that a DataContractSerializer reads and writes for data entry,
 * in parallel generations told apart by XML namespace. Each generation has an abstract reference
 * root, and each concrete subclass reports a fixed kind from that generation's own enum.
 * GetObjectKind turns any of those kinds into ObjectKind4 by matching the member name, so callers
 * working through IObjectReference see one enum. The KnownType lists on the abstract roots tell
 * the serializer which concrete classes may appear where the root is the declared type. Apart from
 * the kind getters, GetObjectKind and the two GetText methods, the classes are plain property
 * bags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry {
    namespace ValueTypes {
        /// <summary>
        /// Value type whose FieldType getter always reports Classification; it declares no data
        /// members of its own, so an instance carries only what the ValueType base holds.
        /// </summary>
        [DataContract(Namespace="http://www.surveydata.example/dataentry/2016/03")]
        public class ClassificationPseudoType : ValueType
        {
            /// <summary>
            /// This override has no DataMember attribute; the field type follows from which
            /// concrete class exists, not from a stored value.
            /// </summary>
            public override FieldDefinitionType FieldType
            {
                get
                {
                    return FieldDefinitionType.Classification;
                }
            }
        }
        
        /// <summary>
        /// Value type for dates; like the classification type it adds no members and differs only
        /// in the FieldType constant it reports.
        /// </summary>
        [DataContract(Namespace="http://www.surveydata.example/dataentry/2016/03")]
        public class DateType : ValueType
        {
            public override FieldDefinitionType FieldType
            {
                get
                {
                    return FieldDefinitionType.Date;
                }
            }
        }
        
        /// <summary>
        /// The only value type here with its own payload: the list of allowed categories, alongside
        /// the Enumeration field type.
        /// </summary>
        [DataContract(Namespace="http://www.surveydata.example/dataentry/2016/03")]
        public class EnumerationType : ValueType
        {
            public override FieldDefinitionType FieldType
            {
                get
                {
                    return FieldDefinitionType.Enumeration;
                }
            }
            
            /// <summary>
            /// Uses the role-text category shape, so each category's display text is read through
            /// EnumerationCategory2.GetText. It may be null after deserialization if the member is
            /// absent.
            /// </summary>
            [DataMember]
            public System.Collections.Generic.IEnumerable<EnumerationCategory2> Categories { get; set; }
        }
    }

    /// <summary>
    /// Each KnownType lets the serializer accept that concrete subclass wherever ObjectReference is
    /// the declared type. A new subclass not listed here, or supplied to the serializer some other
    /// way, cannot be deserialized through this root. Every listed class belongs to the 2013/03
    /// namespace.
    /// </summary>
    [KnownType(typeof(InterviewStateReference))]
    [KnownType(typeof(SpecialAnswerReference))]
    [KnownType(typeof(ActiveFieldReference))]
    [KnownType(typeof(FieldReference))]
    [KnownType(typeof(CategoryReference))]
    [KnownType(typeof(BaseFieldReference))]
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2013/03")]
    public abstract class ObjectReference : IObjectReference
    {
        
        /// <summary>
        /// Not marked DataMember, so the kind is never written out. After deserialization it comes
        /// back from the concrete class the serializer created.
        /// </summary>
        public abstract ObjectKind ObjectKind { get; }

        /// <summary>
        /// Converts by member name, not numeric value. ObjectKind.Category gives the string
        /// "Category", which Enum.Parse resolves to ObjectKind4.Category even if the two enums
        /// number their members differently.
        /// </summary>
        public ObjectKind4 GetObjectKind()
        {
            // Enum.Parse throws if ObjectKind4 has no member with that name. If ObjectKind holds
            // an undefined value, Enum.GetName returns null and Enum.Parse throws as well.
            return (ObjectKind4) Enum.Parse(typeof (ObjectKind4), Enum.GetName(typeof (ObjectKind), ObjectKind));
        }
    }
    
    /// <summary>
    /// Points at a field by its name. Its kind Field maps to ObjectKind4.Field through the
    /// inherited GetObjectKind.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2013/03")]
    public class FieldReference : BaseFieldReference, IFieldReference, IHasFieldName
    {

        public override ObjectKind ObjectKind
        {
            get
            {
                return ObjectKind.Field;
            }
        }
        
        [DataMember]
        public string FieldName { get; set; }
    }

    /// <summary>
    /// Same shape as FieldReference, but in the 2014/03 contract and rooted at ObjectReference2, so
    /// its kind comes from ObjectKind2.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/03")]
    public class FieldReference2 : BaseFieldReference2, IFieldReference, IHasFieldName
    {

        public override ObjectKind2 ObjectKind
        {
            get
            {
                return ObjectKind2.Field;
            }
        }

        [DataMember]
        public string FieldName { get; set; }
    }

    /// <summary>
    /// Third-generation field reference, rooted at ObjectReference3 and reporting
    /// ObjectKind3.Field.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/12")]
    public class FieldReference3 : BaseFieldReference3, IFieldReference, IHasFieldName
    {

        public override ObjectKind3 ObjectKind
        {
            get
            {
                return ObjectKind3.Field;
            }
        }

        [DataMember]
        public string FieldName { get; set; }
    }
    
    /// <summary>
    /// Has no data members and names no field. The reference is identified only by its type, which
    /// yields the ActiveField kind.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2013/03")]
    public class ActiveFieldReference : BaseFieldReference, IActiveFieldReference
    {

        public override ObjectKind ObjectKind
        {
            get
            {
                return ObjectKind.ActiveField;
            }
        }
    }

    /// <summary>
    /// Second-generation counterpart, reporting ObjectKind2.ActiveField.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/03")]
    public class ActiveFieldReference2 : BaseFieldReference2, IActiveFieldReference
    {

        public override ObjectKind2 ObjectKind
        {
            get
            {
                return ObjectKind2.ActiveField;
            }
        }
    }

    /// <summary>
    /// Third-generation counterpart, derived from BaseFieldReference3 and reporting
    /// ObjectKind3.ActiveField.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/03")]
    public class ActiveFieldReference3 : BaseFieldReference3, IActiveFieldReference
    {

        public override ObjectKind3 ObjectKind
        {
            get
            {
                return ObjectKind3.ActiveField;
            }
        }
    }

    /// <summary>
    /// Because BaseFieldReference201603 sits under DataValueReference, this class is also a
    /// DataValueReference in the newest generation.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2016/03")]
    public class ActiveFieldReference201603 : BaseFieldReference201603, IActiveFieldReference
    {

        public override ObjectKind4 ObjectKind
        {
            get
            {
                return ObjectKind4.ActiveField;
            }
        }
    }
    
    /// <summary>
    /// Identifies one answer category by the field name plus its numeric Code. Both are data
    /// members, so both travel in the message.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2013/03")]
    public class CategoryReference : ObjectReference, ICategoryReference, IHasFieldName
    {

        public override ObjectKind ObjectKind
        {
            get
            {
                return ObjectKind.Category;
            }
        }
        
        [DataMember]
        public string FieldName { get; set; }
        
        [DataMember]
        public int Code { get; set; }
    }

    /// <summary>
    /// Second-generation category reference with the same two members.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/03")]
    public class CategoryReference2 : ObjectReference2, ICategoryReference, IHasFieldName
    {

        public override ObjectKind2 ObjectKind
        {
            get
            {
                return ObjectKind2.Category;
            }
        }

        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public int Code { get; set; }
    }

    /// <summary>
    /// Third-generation category reference with the same two members.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/12")]
    public class CategoryReference3 : ObjectReference3, ICategoryReference, IHasFieldName
    {

        public override ObjectKind3 ObjectKind
        {
            get
            {
                return ObjectKind3.Category;
            }
        }

        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public int Code { get; set; }
    }
    
    /// <summary>
    /// Abstract grouping for the two field-like 2013/03 references, so both can be handled as
    /// IDataValueReference. Its KnownType list repeats those subclasses so they are accepted
    /// wherever BaseFieldReference itself is the declared type.
    /// </summary>
    [KnownType(typeof(ActiveFieldReference))]
    [KnownType(typeof(FieldReference))]
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2013/03")]
    public abstract class BaseFieldReference : ObjectReference, IDataValueReference
    {
    }

    /// <summary>
    /// Same grouping for the 2014/03 field and active-field references.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/03")]
    [KnownType(typeof(ActiveFieldReference2))]
    [KnownType(typeof(FieldReference2))]
    public abstract class BaseFieldReference2 : ObjectReference2, IDataValueReference
    {
    }

     /// <summary>
     /// Same grouping for the 2014/12 field and active-field references.
     /// </summary>
     [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/12")]
     [KnownType(typeof(FieldReference3))]
     [KnownType(typeof(ActiveFieldReference3))]
     public abstract class BaseFieldReference3 : ObjectReference3, IDataValueReference
    {
    }


    /// <summary>
    /// Contains an item of the  normative enumeration. 
    /// This includes a numeric code ofthe answer that you will normally store in a database field and a text item that you 
    /// normally will display to a respondent. 
    /// Optionally, you can include a name, which you could use for reference purposes in the script, or reporting purposes. 
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2013/03")]
    public class EnumerationCategory : IEnumerationCategory
    {
        
        [DataMember]
        public int Code { get; set; }
        
        [DataMember]
        public string Text { get; set; }
        
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Returns the stored Text unchanged, null included, so both category generations can be
        /// read the same way through IEnumerationCategory.GetText.
        /// </summary>
        public string GetText()
        {
            return Text;
        }
    }
    
    /// <summary>
    /// Later category shape that replaces the single Text member with a set of role-tagged texts.
    /// The display text is picked out by GetText.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2015/06")]
    public class EnumerationCategory2 : IEnumerationCategory, Common.ErrorElement.IHasRoleTexts
    {
        
        [DataMember]
        public int Code { get; set; }
        
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// May be null or contain null entries; GetText tolerates both.
        /// </summary>
        [DataMember]
        public IEnumerable<Common.ErrorElement.RoleText> RoleTexts { get; set; }

        /// <summary>
        /// Returns the Text of the first entry whose Role equals "Category". For roles Label,
        /// Category, Category, the second entry's text is returned and the third is ignored.
        /// </summary>
        public string GetText()
        {
           if (RoleTexts != null)
           {
               foreach (var roleText in RoleTexts)
               {
                   // Null entries and entries without a role are skipped instead of being
                   // dereferenced.
                   if (roleText != null && roleText.Role != null && roleText.Role.Equals("Category"))
                   {
                       return roleText.Text;
                   }
               }
           }

           // Also reached when the list is empty or has no Category entry. A null result therefore
           // does not say whether the list was missing or only lacked that role.
           return null;
        }
    }

    /// <summary>
    /// Wraps a single boolean in its own contract type.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2013/03")]
    public class Condition
    {

        [DataMember]
        public bool Value { get; set; }
    }

    /// <summary>
    /// Pairs a name with a text. Both are plain serialized strings, with no lookup logic here.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2013/03")]
    public class DatamodelText
    {

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Text { get; set; }
    }
    
    /// <summary>
    /// An Info class represents static aspects of a script. 
    /// This info class contains description of a parallel, which can appear in the User Interface component 
    /// for the purpose of selection of a particular parallel. 
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2013/03")]
    public class ParallelInfo : IParallelInfo
    {
        /// <summary>
        /// Name of the parallel.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        
        /// <summary>
        /// Optional description of the parallel.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Flag denoting if this is the currently active parallel.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Whether this parallel can be made the active one.
        /// </summary>
        [DataMember]
        public bool CanBeActive { get; set; }
    }    

    /// <summary>
    /// An Info class represents static aspects of a script. 
    /// This info class contains description of a parallel, which can appear in the User Interface component 
    /// for the purpose of selection of a particular parallel. 
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2013/09")]
    public class ParallelInfo2 : IParallelInfo
    {
        /// <summary>
        /// Name of the parallel.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Optional description of the parallel.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Flag denoting if this is the currently active parallel.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Whether this parallel can be made the active one.
        /// </summary>
        [DataMember]
        public bool CanBeActive { get; set; }

        /// <summary>
        /// List of optional Role descriptions of this parallel.
        /// </summary>
        [DataMember]
        public Common.ErrorElement.RoleText[] RoleTexts { get; set; }
    }
    
    /// <summary>
    /// Bundles field values with the names of checks to suppress. Either member is left null after
    /// deserialization if the message omits it.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2013/03")]
    public class InterviewData
    {
        
        [DataMember]
        public FieldDataExCollection Fields { get; set; }
        
        /// <summary>
        /// Checks are identified by string; the strings are not interpreted here.
        /// </summary>
        [DataMember]
        public IEnumerable<string> SuppressedChecks { get; set; }
    }

    /// <summary>
    /// Root of the 2014/03 generation. Unlike the 2013/03 root, its known types also include
    /// language, parallel and section references.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2014/03")]
    [KnownType(typeof(FieldReference2))]
    [KnownType(typeof(CategoryReference2))]
    [KnownType(typeof(InterviewStateReference2))]
    [KnownType(typeof(SpecialAnswerReference2))]
    [KnownType(typeof(ActiveFieldReference2))]
    [KnownType(typeof(LanguageReference2))]
    [KnownType(typeof(ParallelReference2))]
    [KnownType(typeof(SectionReference2))]
    [KnownType(typeof(BaseFieldReference2))]
    public abstract class ObjectReference2 : IObjectReference
    {
        
        /// <summary>
        /// Not serialized, for the same reason as in ObjectReference: the concrete class fixes the
        /// kind.
        /// </summary>
        public abstract ObjectKind2 ObjectKind { get; }

        public ObjectKind4 GetObjectKind()
        {
            // Same name-based mapping: ObjectKind2.Section becomes "Section" and then
            // ObjectKind4.Section. Every ObjectKind2 member in use needs a same-named ObjectKind4
            // member, or this throws.
            return (ObjectKind4) Enum.Parse(typeof (ObjectKind4), Enum.GetName(typeof (ObjectKind2), ObjectKind));
        }
    }

    /// <summary>
    /// Root of the 2014/12 generation; it adds GroupReference to the kinds the 2014/03 root lists.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/12")]
    [KnownType(typeof(FieldReference3))]
    [KnownType(typeof(CategoryReference3))]
    [KnownType(typeof(InterviewStateReference3))]
    [KnownType(typeof(SpecialAnswerReference3))]
    [KnownType(typeof(ActiveFieldReference3))]
    [KnownType(typeof(LanguageReference3))]
    [KnownType(typeof(ParallelReference3))]
    [KnownType(typeof(SectionReference3))]
    [KnownType(typeof(GroupReference))]
    [KnownType(typeof(BaseFieldReference3))]
    public abstract class ObjectReference3 : IObjectReference
    {

        public abstract ObjectKind3 ObjectKind { get; }

        public ObjectKind4 GetObjectKind()
        {
            // Maps ObjectKind3 to ObjectKind4 by name, with the same failure cases as the older
            // roots.
            return (ObjectKind4)Enum.Parse(typeof(ObjectKind4), Enum.GetName(typeof(ObjectKind3), ObjectKind));
        }
    }

    /// <summary>
    /// Root of the newest generation, whose kinds are already ObjectKind4. It adds field-property
    /// and field-property-category references to the known types.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2016/03")]
    [KnownType(typeof(FieldReference201603))]
    [KnownType(typeof(FieldPropertyCategoryReference))]
    [KnownType(typeof(CategoryReference201603))]
    [KnownType(typeof(InterviewStateReference201603))]
    [KnownType(typeof(SpecialAnswerReference201603))]
    [KnownType(typeof(ActiveFieldReference201603))]
    [KnownType(typeof(LanguageReference201603))]
    [KnownType(typeof(ParallelReference201603))]
    [KnownType(typeof(SectionReference201603))]
    [KnownType(typeof(FieldPropertyReference))]
    [KnownType(typeof(GroupReference201603))]
    [KnownType(typeof(BaseFieldReference201603))]
    public abstract class ObjectReference201603 : IObjectReference
    {
        
        public abstract ObjectKind4 ObjectKind { get; }
        
        /// <summary>
        /// Returns the kind directly. Unlike the older roots it never goes through Enum.Parse, so
        /// it cannot throw for a missing name.
        /// </summary>
        public ObjectKind4 GetObjectKind()
        {
            return ObjectKind;
        }
    }
    
    /// <summary>
    /// Identifies a special answer of a field by the field name and a SpecialAnswer string; the
    /// string's value is not checked here.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2013/03")]
    public class SpecialAnswerReference : ObjectReference, ISpecialAnswerReference, IHasFieldName
    {

        public override ObjectKind ObjectKind
        {
            get
            {
                return ObjectKind.SpecialAnswer;
            }
        }

        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string SpecialAnswer { get; set; }
    }

    /// <summary>
    /// Second-generation special-answer reference with the same two members.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/03")]
    public class SpecialAnswerReference2 : ObjectReference2, ISpecialAnswerReference, IHasFieldName
    {

        public override ObjectKind2 ObjectKind
        {
            get
            {
                return ObjectKind2.SpecialAnswer;
            }
        }

         [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string SpecialAnswer { get; set; }
    }

    /// <summary>
    /// Third-generation special-answer reference with the same two members.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/12")]
    public class SpecialAnswerReference3 : ObjectReference3, ISpecialAnswerReference, IHasFieldName
    {

      public override ObjectKind3 ObjectKind
      {
        get
        {
          return ObjectKind3.SpecialAnswer;
        }
      }

      [DataMember]
      public string FieldName { get; set; }

      [DataMember]
      public string SpecialAnswer { get; set; }
    }

    /// <summary>
    /// Newest-generation special-answer reference with the same two members.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2016/03")]
    public class SpecialAnswerReference201603 : ObjectReference201603, ISpecialAnswerReference, IHasFieldName
    {

       public override ObjectKind4 ObjectKind
       {
           get
           {
               return ObjectKind4.SpecialAnswer;
           }
       }

       [DataMember]
       public string FieldName { get; set; }
        
       [DataMember]
       public string SpecialAnswer { get; set; }
    }

    /// <summary>
    /// No data members; the reference is fully described by its type and its InterviewState kind.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2013/03")]
    public class InterviewStateReference : ObjectReference, IInterviewStateReference
    {

        public override ObjectKind ObjectKind
        {
            get
            {
                return ObjectKind.InterviewState;
            }
        }
    }

    /// <summary>
    /// Second-generation interview-state reference, again carrying no data.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/03")]
    public class InterviewStateReference2 : ObjectReference2, IInterviewStateReference
    {

        public override ObjectKind2 ObjectKind
        {
            get
            {
                return ObjectKind2.InterviewState;
            }
        }
    }

    /// <summary>
    /// Third-generation interview-state reference, again carrying no data.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/12")]
    public class InterviewStateReference3 : ObjectReference3, IInterviewStateReference
    {

       public override ObjectKind3 ObjectKind
       {
           get
           {
               return ObjectKind3.InterviewState;
           }
       }
    }

    /// <summary>
    /// Newest-generation interview-state reference, again carrying no data.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2016/03")]
    public class InterviewStateReference201603 : ObjectReference201603, IInterviewStateReference
    {

       public override ObjectKind4 ObjectKind
       {
           get
           {
               return ObjectKind4.InterviewState;
           }
       }
    }

    /// <summary>
    /// Language references start with the 2014/03 generation; the 2013/03 root lists no language
    /// class among its known types.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/03")]
    public class LanguageReference2 : ObjectReference2, ILanguageReference
    {

        public override ObjectKind2 ObjectKind
        {
            get
            {
                return ObjectKind2.Language;
            }
        }

        [DataMember]
        public string LanguageName { get; set; }
    }

    /// <summary>
    /// Third-generation language reference, selecting a language by name.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/12")]
    public class LanguageReference3 : ObjectReference3, ILanguageReference
    {

      public override ObjectKind3 ObjectKind
      {
          get
          {
              return ObjectKind3.Language;
          }
      }

      [DataMember]
      public string LanguageName { get; set; }
    }

    /// <summary>
    /// Newest-generation language reference with the same single member.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2016/03")]
    public class LanguageReference201603 : ObjectReference201603, ILanguageReference
    {
       public override ObjectKind4 ObjectKind
       {
           get
           {
               return ObjectKind4.Language;
           }
       }
       [DataMember]
       public string LanguageName { get; set; }
    }

    /// <summary>
    /// Selects a parallel by its name alone.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2014/03")]
    public class ParallelReference2 : ObjectReference2, IParallelReference
    {

        public override ObjectKind2 ObjectKind
        {
            get
            {
                return ObjectKind2.Parallel;
            }
        }

        [DataMember]
        public string ParallelName { get; set; }
    }

    /// <summary>
    /// Third-generation parallel reference with the same single member.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/12")]
    public class ParallelReference3 : ObjectReference3, IParallelReference
    {

      public override ObjectKind3 ObjectKind
      {
          get
          {
              return ObjectKind3.Parallel;
          }
      }

      [DataMember]
      public string ParallelName { get; set; }
    }

    /// <summary>
    /// Newest-generation parallel reference with the same single member.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2016/03")]
    public class ParallelReference201603 : ObjectReference201603, IParallelReference
    {
       public override ObjectKind4 ObjectKind
       {
           get
           {
               return ObjectKind4.Parallel;
           }
       }

       [DataMember]
       public string ParallelName { get; set; }
    }

    /// <summary>
    /// Selects a section by its name alone.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2014/03")]
    public class SectionReference2 : ObjectReference2, ISectionReference
    {

        public override ObjectKind2 ObjectKind
        {
            get
            {
                return ObjectKind2.Section;
            }
        }

        [DataMember]
        public string SectionName { get; set; }
    }

    /// <summary>
    /// Third-generation section reference with the same single member.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/12")]
    public class SectionReference3 : ObjectReference3, ISectionReference
    {

      public override ObjectKind3 ObjectKind
      {
          get
          {
              return ObjectKind3.Section;
          }
      }

      [DataMember]
      public string SectionName { get; set; }
    }

    /// <summary>
    /// Newest-generation section reference with the same single member.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2016/03")]
    public class SectionReference201603 : ObjectReference201603, ISectionReference
    {
       public override ObjectKind4 ObjectKind
       {
           get
           {
               return ObjectKind4.Section;
           }
       }
       
       [DataMember]
       public string SectionName { get; set; }
    }

    /// <summary>
    /// Derives from DataValueReference instead of from the root directly. In this generation, field
    /// and active-field references therefore share a base with FieldPropertyReference as
    /// IDataValueReference.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2016/03")]
    [KnownType(typeof(FieldReference201603))]
    [KnownType(typeof(ActiveFieldReference201603))]
    public abstract class BaseFieldReference201603 : DataValueReference
    {
    }
    
    /// <summary>
    /// Its KnownType list covers the three concrete classes below it: both field references and
    /// FieldPropertyReference.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2016/03")]
    [KnownType(typeof(FieldReference201603))]
    [KnownType(typeof(ActiveFieldReference201603))]
    [KnownType(typeof(FieldPropertyReference))]
    public abstract class DataValueReference : ObjectReference201603, IDataValueReference
    {
    }
    
    /// <summary>
    /// Holds FieldName and Code once for both category kinds of this generation. ObjectKind stays
    /// abstract, so each subclass still supplies its own kind.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2016/03")]
    [KnownType(typeof(FieldPropertyCategoryReference))]
    [KnownType(typeof(CategoryReference201603))]
    public abstract class BaseCategoryReference : ObjectReference201603, ICategoryReference, IHasFieldName
    {
        
        [DataMember]
        public string FieldName { get; set; }
        
        [DataMember]
        public int Code { get; set; }
    }
    
    /// <summary>
    /// Plain category reference; it only fixes the kind as Category.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2016/03")]
    public class CategoryReference201603 : BaseCategoryReference
    {
        public override ObjectKind4 ObjectKind
        {
            get
            {
                return ObjectKind4.Category;
            }
        }
    }

    /// <summary>
    /// Adds FieldPropertyName to the inherited field name and code, and reports
    /// FieldPropertyCategory. Consumers can therefore tell it apart from a plain category reference
    /// that has the same inherited members.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2016/03")]
    public class FieldPropertyCategoryReference : BaseCategoryReference, IFieldPropertyCategoryReference, IHasFieldPropertyName
    {
        
        public override ObjectKind4 ObjectKind
        {
            get
            {
                return ObjectKind4.FieldPropertyCategory;
            }
        }
        
        [DataMember]
        public string FieldPropertyName { get; set; }
    }

    /// <summary>
    /// Declares a field property by name and value type. Any ValueType subclass, such as DateType
    /// or EnumerationType, placed in ValueType is written as a derived type, so the serializer must
    /// know that type.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2016/03")]
    public class FieldPropertyDefinition201603
    {
        
        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public ValueTypes.ValueType ValueType { get; set; }
    }

    /// <summary>
    /// Newest-generation field reference. Through BaseFieldReference201603 it is also a
    /// DataValueReference.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2016/03")]
    public class FieldReference201603 : BaseFieldReference201603, IFieldReference, IHasFieldName
    {

        public override ObjectKind4 ObjectKind
        {
            get
            {
                return ObjectKind4.Field;
            }
        }
        
        [DataMember]
        public string FieldName { get; set; }
    }

    /// <summary>
    /// Addresses a named property of a named field, so both names are needed. It reports
    /// FieldProperty rather than Field, and its base is DataValueReference instead of
    /// BaseFieldReference201603.
    /// </summary>
    [DataContract(Namespace="http://www.surveydata.example/dataentry/2016/03")]
    public class FieldPropertyReference : DataValueReference, IFieldPropertyReference, IHasFieldPropertyName, IHasFieldName
    {
        
        public override ObjectKind4 ObjectKind
        {
            get
            {
                return ObjectKind4.FieldProperty;
            }
        }
        
        [DataMember]
        public string FieldPropertyName { get; set; }
        
        [DataMember]
        public string FieldName { get; set; }
    }

    /// <summary>
    /// Group references first appear in the 2014/12 generation. GetObjectKind maps
    /// ObjectKind3.Group to ObjectKind4.Group by name.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2014/12")]
    public class GroupReference : ObjectReference3, IGroupReference
    {

      public override ObjectKind3 ObjectKind
      {
          get
          {
              return ObjectKind3.Group;
          }
      }

      [DataMember]
      public string GroupName { get; set; }
    }

    /// <summary>
    /// Newest-generation group reference, selecting a group by name with the kind already in
    /// ObjectKind4.
    /// </summary>
    [DataContract(Namespace = "http://www.surveydata.example/dataentry/2016/03")]
    public class GroupReference201603 : ObjectReference201603, IGroupReference
    {
       public override ObjectKind4 ObjectKind
       {
           get
           {
               return ObjectKind4.Group;
           }
       }
       
       [DataMember]
       public string GroupName { get; set; }
    }
}
