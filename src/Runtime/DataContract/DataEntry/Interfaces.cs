namespace PritaNor.Blaise.Runtime.DataContract.DataEntry
{
	/// <summary>Specifies where a field was inserted.</summary>
	/// <since version="Blaise 5.3" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2015/11")]
	public enum FieldOrigin
	{
		/// <summary>Standard route.</summary>
		[System.Runtime.Serialization.EnumMember]
		Route,
		/// <summary>Reference field.</summary>
		[System.Runtime.Serialization.EnumMember]
		Reference
	}
	/// <summary>Specifies under which condition an assigned field should be accepted.</summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
	public enum FieldsAssignMode
	{
		/// <summary>Only accept the field when it has not been entered yet.</summary>
		[System.Runtime.Serialization.EnumMember]
		New,
		/// <summary>Only accept the field when it has already been entered.</summary>
		[System.Runtime.Serialization.EnumMember]
		Existing,
		/// <summary>Always accept the field.</summary>
		[System.Runtime.Serialization.EnumMember]
		Always,
		/// <summary>The start mode of CATI calls and of a start without a known assign mode.</summary>
		[System.Runtime.Serialization.EnumMember]
		Exclusive,
		/// <summary>The start fields find the record but are not assigned to it.</summary>
		[System.Runtime.Serialization.EnumMember]
		DoNotAssignFields
	}
	/// <summary>Defines object reference that references a category.</summary>
	/// <since version="Blaise 5.1" />
	public interface ICategoryReference : IObjectReference, IHasFieldName
	{
		/// <summary>Gets or sets category value code.</summary>
		int Code
		{
			// Code alone does not say which field's category is meant. FieldName, inherited from
			// IHasFieldName, supplies the field.
			get;
			set;
		}
	}
	/// <summary>Defines enumeration category.</summary>
	/// <since version="Blaise 5.1" />
	public interface IEnumerationCategory
	{
		/// <summary>Gets code of enumeration category.</summary>
		int Code
		{
			get;
			set;
		}
		/// <summary>Gets name of category.</summary>
		string Name
		{
			get;
			set;
		}
		/// <summary>Get text formatted according to this enumeration category.</summary>
		string GetText();
	}
	/// <summary>Defines object reference that references a group.</summary>
	/// <since version="Blaise 5.1" />
	public interface IGroupReference : IObjectReference
	{
		/// <summary>Gets or sets groupname.</summary>
		string GroupName
		{
			get;
			set;
		}
	}
	/// <summary>Defines interface to get a BaseCategoryReference.</summary>
	/// <since version="Blaise 5.1" />
	public interface IHasBaseCategoryReference : IHasGetCategoryReference
	{
		/// <summary>Gets or sets BaseCategoryReference that can be used to get the value of a category.</summary>
		BaseCategoryReference Reference
		{
			// IHasBaseCategoryReference and IHasCategoryReference both declare Reference with
			// different types. A class implementing both must implement at least one of them
			// explicitly.
			get;
			set;
		}
	}
	/// <summary>Defines interface to get a BaseFieldReference.</summary>
	/// <since version="Blaise 5.1" />
	public interface IHasBaseFieldReference : IHasGetDataValueReference
	{
		/// <summary>Gets or sets BaseFieldReference that can be used to get the value of a field.</summary>
		BaseFieldReference Reference
		{
			// IHasBaseFieldReference, IHasDataValueReference and IHasFieldReference each declare
			// Reference with a different type. A class taking more than one of them needs explicit
			// implementations.
			get;
			set;
		}
	}
	/// <summary>Defines interface to get a CategoryReference.</summary>
	/// <since version="Blaise 5.1" />
	public interface IHasCategoryReference : IHasGetCategoryReference
	{
		/// <summary>Gets or sets CategoryReference that can be used to get the value of a category.</summary>
		CategoryReference Reference
		{
			get;
			set;
		}
	}
	/// <summary>Defines interface to get a DataValueReference.</summary>
	/// <since version="Blaise 5.1" />
	public interface IHasDataValueReference : IHasGetDataValueReference
	{
		/// <summary>Gets or sets DataValueReference that can be used to get the value of a field.</summary>
		DataValueReference Reference
		{
			get;
			set;
		}
	}
	/// <summary>Defines object reference that references a field based on its fieldname.</summary>
	/// <since version="Blaise 5.1" />
	public interface IHasFieldName
	{
		/// <summary>Gets or sets name of field.</summary>
		string FieldName
		{
			// ICategoryReference, ISpecialAnswerReference and IHasFieldPropertyName all gain
			// FieldName through this interface, so renaming it changes all three.
			get;
			set;
		}
	}
	/// <summary>Defines object reference that references a field based on its fieldname and propertyname.</summary>
	/// <since version="Blaise 5.1" />
	public interface IHasFieldPropertyName : IHasFieldName
	{
		/// <summary>Gets or sets name of field property.</summary>
		string FieldPropertyName
		{
			// FieldPropertyName is read together with the inherited FieldName. It has no meaning
			// without a field name.
			get;
			set;
		}
	}
	/// <summary>Defines interface to get a FieldReference.</summary>
	/// <since version="Blaise 5.1" />
	public interface IHasFieldReference : IHasGetDataValueReference
	{
		/// <summary>Gets or sets FieldReference that can be used to get the value of a field.</summary>
		FieldReference Reference
		{
			get;
			set;
		}
	}
	/// <summary>Defines interface to get category reference to get the value of a category.</summary>
	/// <since version="Blaise 5.1" />
	public interface IHasGetCategoryReference
	{
		/// <summary>Gets category reference that can be used to get the value of a category.</summary>
		/// <returns>Category reference to get a category value.</returns>
		ICategoryReference GetCategoryReference();
	}
	/// <summary>Defines interface to get data value reference to get the value of a field.</summary>
	/// <since version="Blaise 5.1" />
	public interface IHasGetDataValueReference
	{
		/// <summary>Gets data value reference that can be used to get the value of a field.</summary>
		/// <returns>Data value reference to get a field value.</returns>
		IDataValueReference GetDataValueReference();
	}
	/// <summary>Defines interface that gives origin information.</summary>
	/// <since version="Blaise 5.3" />
	public interface IHasOrigin
	{
		/// <summary>Get or sets 'where' a field was inserted.</summary>
		FieldOrigin Origin
		{
			// An unset FieldOrigin is Route. Route is the first member with no explicit value, so
			// it is 0, and Reference is 1. Reordering the members would change these numbers, but
			// the serialized member names would stay the same.
			get;
			set;
		}
	}
	/// <summary>Defines interface to contain an interview.</summary>
	/// <since version="Blaise 5.1" />
	public interface IInterviewResponse
	{
		/// <summary>Gets or sets state of an instrument.</summary>
		PritaNor.Blaise.Runtime.DataContract.Common.State.InterviewState InterviewState
		{
			get;
			set;
		}
		/// <summary>Gets action result response from invoked action request.</summary>
		/// <returns>Action result response.</returns>
		PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.IActionResult GetResult();
	}
	/// <summary>Defines object reference that references a language.</summary>
	/// <since version="Blaise 5.1.0025" />
	public interface ILanguageReference : IObjectReference
	{
		/// <summary>Gets or sets the languagename.</summary>
		string LanguageName
		{
			// ObjectKind has no Language member. Language exists only in ObjectKind2, as value 7,
			// following the six members the two enums share.
			get;
			set;
		}
	}
	/// <summary>Defines object reference.</summary>
	/// <since version="Blaise 5.1" />
	public interface IObjectReference
	{
		/// <summary>Gets kind of object that is referenced.</summary>
		/// <returns>Kind of object.</returns>
		ObjectKind4 GetObjectKind();
	}
	/// <summary>Defines interface to get information about parallel.</summary>
	/// <since version="Blaise 5.1" />
	public interface IParallelInfo
	{
		/// <summary>Gets or sets the name of the parallel.</summary>
		string Name
		{
			get;
			set;
		}
		/// <summary>Gets or sets the description of the parallel.</summary>
		string Description
		{
			get;
			set;
		}
		/// <summary>Gets or sets whether the parallel is active.</summary>
		bool IsActive
		{
			// IsActive and CanBeActive are independent settable flags. Nothing in this contract
			// keeps IsActive false when CanBeActive is false.
			get;
			set;
		}
		/// <summary>Gets or sets whether the parallel can be toggled to be active.</summary>
		bool CanBeActive
		{
			get;
			set;
		}
	}
	/// <summary>Defines object reference that references points to a parallel.</summary>
	/// <since version="Blaise 5.1.0025" />
	public interface IParallelReference : IObjectReference
	{
		/// <summary>Gets or sets the parallelname.</summary>
		string ParallelName
		{
			// Parallel is value 8 in ObjectKind2, and ObjectKind has no member for it.
			get;
			set;
		}
	}
	/// <summary>Defines object reference that references a section.</summary>
	/// <since version="Blaise 5.1" />
	public interface ISectionReference : IObjectReference
	{
		/// <summary>Gets or sets the sectionname.</summary>
		string SectionName
		{
			// Section is value 9, the last member of ObjectKind2. ObjectKind has no member for it.
			get;
			set;
		}
	}
	/// <summary>Defines object reference that references a special answer.</summary>
	/// <since version="Blaise 5.1" />
	public interface ISpecialAnswerReference : IObjectReference, IHasFieldName
	{
		/// <summary>Gets or sets special answer.</summary>
		string SpecialAnswer
		{
			// SpecialAnswer is 6 in both ObjectKind and ObjectKind2. Both enums start at
			// InterviewState = 1 and list the same first six members in order, so values 1 to 6
			// mean the same in each. Neither enum has a member with value 0, so a default-valued
			// kind names nothing.
			get;
			set;
		}
	}
	/// <summary>Specifies kind of object.</summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
	public enum ObjectKind
	{
		/// <summary>Object references state of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		InterviewState = 1,
		/// <summary>Object references active field of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		ActiveField,
		/// <summary>Object references field of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		Field,
		/// <summary>Object references category of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		Category,
		/// <summary>Object references error of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		Error,
		/// <summary>Object references special answer of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		SpecialAnswer
	}
	/// <summary>Specifies kind of object.</summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/03")]
	public enum ObjectKind2
	{
		/// <summary>Object references state of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		InterviewState = 1,
		/// <summary>Object references active field of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		ActiveField,
		/// <summary>Object references field of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		Field,
		/// <summary>Object references category of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		Category,
		/// <summary>Object references error of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		Error,
		/// <summary>Object references special answer of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		SpecialAnswer,
		/// <summary>Object references a language of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		Language,
		/// <summary>Object references a parallel of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		Parallel,
		/// <summary>Object references a section of an instrument.</summary>
		[System.Runtime.Serialization.EnumMember]
		Section
	}
}
