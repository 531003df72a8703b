using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields
{
	/// <summary>
	/// Defines a date field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/11")]
	public class DateField201511 : BaseField201511, IDateField
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			// FieldType is not serialized in this contract. The kind comes only from the class, so
			// Date must stay in step with the DateAnswerValue cast below.
			get
			{
				return FieldDefinitionType.Date;
			}
		}

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DateAnswerValue Answer
		{
			get
			{
				// The answer is kept in the inherited _answer slot, which is shared across field
				// kinds. The "as" cast returns null instead of throwing when the slot is empty or
				// holds another answer type.
				return _answer as DateAnswerValue;
			}
			set
			{
				// This stores the value as given, and null is accepted, which clears the answer.
				// No check is made against ranges or other limits here.
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines a date field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/03")]
	public class DateField201603 : BaseField201603, IDateField
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Date;
			}
		}

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DateAnswerValue Answer
		{
			get
			{
				return _answer as DateAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}
	}

    /// <summary>
    /// Defines a date field
    /// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/06")]
	public class DateField201606 : BaseField201606, IDateField
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Date;
			}
		}

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DateAnswerValue Answer
		{
			get
			{
				return _answer as DateAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines a double field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2013/03")]
	public class DoubleField : NumberField, IDoubleField
	{
		/// <summary>
		/// Gets or sets the type of the field
		/// </summary>
		[DataMember]
		public override FieldDefinitionType FieldType 
		{ 
			get
			{
				return FieldDefinitionType.Double;
			}
			// The deserializer assigns FieldType because it is a data member, so a setter must
			// exist. The incoming value is dropped, so FieldType always reports Double and the
			// Answer getter's DecimalAnswerValue cast stays consistent with it.
			set
			{
				// override the setter here, we will not accept changes to this property because
				// otherwise the field won't be able to provide the correct answer casting
			}
		}

		/// <summary>
		/// Gets or sets the number of decimals
		/// </summary>
		[DataMember]
		public int? Decimals { get; set; }

        /// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DecimalAnswerValue Answer
		{
			// The cast returns null when _answer is unset or holds something other than a
			// DecimalAnswerValue, so callers must handle null.
			get
			{
				return _answer as DecimalAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines a double field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/06")]
	public class DoubleField2 : NumberField2, IDoubleField
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			// From this contract onward, FieldType has no setter and no DataMember attribute, so
			// it is not part of the message. The receiver derives it from the concrete class that
			// the KnownType list on the number base resolves.
			get
			{
				return FieldDefinitionType.Double;
			}
		}

        /// <summary>
		/// Gets or sets the number of decimals
		/// </summary>
		[DataMember]
		public int? Decimals { get; set; }

        /// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DecimalAnswerValue Answer
		{
			get
			{
				// The cast returns null when _answer is unset or holds another type. The Decimals
				// value is not applied to the stored value.
				return _answer as DecimalAnswerValue;
			}
			set
			{
				// This stores the value without rounding it to Decimals or checking it against
				// Ranges.
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines a double field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/11")]
	public class DoubleField201511 : NumberField201511, IDoubleField
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Double;
			}
		}

        /// <summary>
		/// Gets or sets the number of decimals
		/// </summary>
		[DataMember]
		public int? Decimals { get; set; }

        /// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DecimalAnswerValue Answer
		{
			get
			{
				return _answer as DecimalAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines a double field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/03")]
	public class DoubleField201603 : NumberField201603, IDoubleField
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Double;
			}
		}

        /// <summary>
		/// Gets or sets the number of decimals
		/// </summary>
		[DataMember]
		public int? Decimals { get; set; }

        /// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DecimalAnswerValue Answer
		{
			get
			{
				return _answer as DecimalAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines a double field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/06")]
	public class DoubleField201606 : NumberField201606, IDoubleField
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Double;
			}
		}

        /// <summary>
		/// Gets or sets the number of decimals
		/// </summary>
		[DataMember]
		public int? Decimals { get; set; }

        /// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DecimalAnswerValue Answer
		{
			get
			{
				return _answer as DecimalAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines an enumeration field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2013/03")]
	public class EnumerationField : BaseField, IEnumerationField
	{
		/// <summary>
		/// Gets or sets the type of the field
		/// </summary>
		[DataMember]
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Enumeration;
			}
			// The setter exists only so the deserializer can write this data member. Discarding
			// the value keeps FieldType at Enumeration, which matches the IntegerAnswerValue that
			// Answer casts to.
			set
			{
				// override the setter here, we will not accept changes to this property
			}
		}

		/// <summary>
		/// Gets or sets the categories
		/// </summary>
		[DataMember]
		public IEnumerable<EnumerationCategory> Categories { get; set; }

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public IntegerAnswerValue Answer
		{
			get
			{
				// A single-choice answer is held as one IntegerAnswerValue. Presumably that is a
				// category code, but this class does not check it against Categories.
				return _answer as IntegerAnswerValue;
			}
			set
			{
				// This stores the value without checking it against Categories, so a value
				// matching no category is accepted.
				_answer = value;
			}
		}

		/// <summary>
		/// Gets the categories as an IEnumerable of IEnumerationCategory
		/// </summary>
		/// <returns>An IEnumerable of IEnumerationCategory objects</returns>
		public IEnumerable<IEnumerationCategory> GetCategories()
		{
			// This returns the same sequence instance, not a copy, so callers see later changes to
			// Categories. It returns null when no categories were sent. The conversion relies on
			// IEnumerable<T> covariance, which requires EnumerationCategory to implement
			// IEnumerationCategory.
			return Categories;
		}
	}

	/// <summary>
	/// Defines an enumeration field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/06")]
	public class EnumerationField2 : BaseField2, IEnumerationField, IHasCategories2
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Enumeration;
			}
		}

		/// <summary>
		/// Gets or sets the categories
		/// </summary>
		[DataMember]
		public IEnumerable<EnumerationCategory2> Categories { get; set; }

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public IntegerAnswerValue Answer
		{
			get
			{
				return _answer as IntegerAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}

		/// <summary>
		/// Gets the categories as an IEnumerable of IEnumerationCategory
		/// </summary>
		/// <returns>An IEnumerable of IEnumerationCategory objects</returns>
		public IEnumerable<IEnumerationCategory> GetCategories()
		{
			// This returns Categories by reference through covariance, and it is null if unset.
			// EnumerationCategory2 must implement IEnumerationCategory for this conversion to
			// compile.
			return Categories;
		}
	}

	/// <summary>
	/// Defines an enumeration field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/11")]
	public class EnumerationField201511 : BaseField201511, IEnumerationField, IHasCategories2
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Enumeration;
			}
		}

		/// <summary>
		/// Gets or sets the categories
		/// </summary>
		[DataMember]
		public IEnumerable<EnumerationCategory2> Categories { get; set; }

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public IntegerAnswerValue Answer
		{
			get
			{
				return _answer as IntegerAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}

		/// <summary>
		/// Gets the categories as an IEnumerable of IEnumerationCategory
		/// </summary>
		/// <returns>An IEnumerable of IEnumerationCategory objects</returns>
		public IEnumerable<IEnumerationCategory> GetCategories()
		{
			return Categories;
		}
	}

	/// <summary>
	/// Defines an enumeration field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/03")]
	public class EnumerationField201603 : BaseField201603, IEnumerationField, IHasCategories2
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Enumeration;
			}
		}

		/// <summary>
		/// Gets or sets the categories
		/// </summary>
		[DataMember]
		public IEnumerable<EnumerationCategory2> Categories { get; set; }

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public IntegerAnswerValue Answer
		{
			get
			{
				return _answer as IntegerAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}

		/// <summary>
		/// Gets the categories as an IEnumerable of IEnumerationCategory
		/// </summary>
		/// <returns>An IEnumerable of IEnumerationCategory objects</returns>
		public IEnumerable<IEnumerationCategory> GetCategories()
		{
			return Categories;
		}
	}

	/// <summary>
	/// Defines an enumeration field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/06")]
	public class EnumerationField201606 : BaseField201606, IEnumerationField, IHasCategories2
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Enumeration;
			}
		}

		/// <summary>
		/// Gets or sets the categories
		/// </summary>
		[DataMember]
		public IEnumerable<EnumerationCategory2> Categories { get; set; }

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public IntegerAnswerValue Answer
		{
			get
			{
				return _answer as IntegerAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}

		/// <summary>
		/// Gets the categories as an IEnumerable of IEnumerationCategory
		/// </summary>
		/// <returns>An IEnumerable of IEnumerationCategory objects</returns>
		public IEnumerable<IEnumerationCategory> GetCategories()
		{
			return Categories;
		}
	}

	/// <summary>
	/// Defines an integer field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2013/03")]
	public class IntegerField : NumberField, IIntegerField
	{
		/// <summary>
		/// Gets or sets the type of the field
		/// </summary>
		[DataMember]
		public override FieldDefinitionType FieldType 
		{ 
			get
			{
				return FieldDefinitionType.Integer;
			}
			// The deserializer writes FieldType here, so a setter is needed, but the value is
			// ignored. An integer field therefore always reports Integer, whatever type the sender
			// put in the message.
			set
			{
				// override the setter here, we will not accept changes to this property because
				// otherwise the field won't be able to provide the correct answer casting
			}
		}

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DecimalAnswerValue Answer
		{
			get
			{
				// An integer field still carries its answer as a DecimalAnswerValue, the same type
				// the double field uses. Reading the answer through IntegerAnswerValue would yield
				// null.
				return _answer as DecimalAnswerValue;
			}
			set
			{
				// This assigns the shared _answer slot unchanged. Whole-number and MaxLength
				// limits are not enforced at this point.
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines an integer field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/06")]
	public class IntegerField2 : NumberField2, IIntegerField
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Integer;
			}
		}

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DecimalAnswerValue Answer
		{
			get
			{
				// Integer answers in this contract also use DecimalAnswerValue, and the cast
				// yields null for any other type.
				return _answer as DecimalAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines an integer field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/11")]
	public class IntegerField201511 : NumberField201511, IIntegerField
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Integer;
			}
		}

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DecimalAnswerValue Answer
		{
			get
			{
				return _answer as DecimalAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines an integer field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/03")]
	public class IntegerField201603 : NumberField201603, IIntegerField
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Integer;
			}
		}

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DecimalAnswerValue Answer
		{
			get
			{
				return _answer as DecimalAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines an integer field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/06")]
	public class IntegerField201606 : NumberField201606, IIntegerField
	{
		/// <summary>
		/// Gets the type of the field
		/// </summary>
		public override FieldDefinitionType FieldType
		{
			get
			{
				return FieldDefinitionType.Integer;
			}
		}

		/// <summary>
		/// Gets or sets the answer of the field
		/// </summary>
		[DataMember]
		public DecimalAnswerValue Answer
		{
			get
			{
				return _answer as DecimalAnswerValue;
			}
			set
			{
				_answer = value;
			}
		}
	}

	/// <summary>
	/// Defines a number field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2013/03")]
	[KnownType(typeof(DoubleField))]
	[KnownType(typeof(IntegerField))]
	public abstract class NumberField : BaseField, INumberField
	{
		/// <summary>
		/// Gets or sets the maximum length
		/// </summary>
		[DataMember]
		public int? MaxLength { get; set; }

		/// <summary>
		/// Gets or sets the ranges
		/// </summary>
		[DataMember]
		public IEnumerable<NumberRange> Ranges { get; set; }
	}

	/// <summary>
	/// Defines a number field
	/// </summary>
	[DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/06")]
	[KnownType(typeof(IntegerField2))]
	[KnownType(typeof(DoubleField2))]
	public abstract class NumberField2 : BaseField2, INumberField
	{
		/// <summary>
		/// Gets or sets the maximum length
		/// </summary>
		[DataMember]
		public int? MaxLength { get; set; }

		/// <summary>
		/// Gets or sets the ranges
		/// </summary>
		[DataMember]
		public IEnumerable<NumberRange> Ranges { get; set; }
	}

    /// <summary>
	/// Defines a number field
	/// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/11")]
    [KnownType(typeof(IntegerField201511))]
    [KnownType(typeof(DoubleField201511))]
	public abstract class NumberField201511 : BaseField201511, INumberField
	{
		/// <summary>
		/// Gets or sets the maximum length
		/// </summary>
		[DataMember]
		public int? MaxLength { get; set; }

		/// <summary>
		/// Gets or sets the ranges
		/// </summary>
		[DataMember]
		public IEnumerable<NumberRange> Ranges { get; set; }
	}

    /// <summary>
	/// Defines a number field
	/// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/03")]
    [KnownType(typeof(IntegerField201603))]
    [KnownType(typeof(DoubleField201603))]
	public abstract class NumberField201603 : BaseField201603, INumberField
	{
		/// <summary>
		/// Gets or sets the maximum length
		/// </summary>
		[DataMember]
		public int? MaxLength { get; set; }

		/// <summary>
		/// Gets or sets the ranges
		/// </summary>
		[DataMember]
		public IEnumerable<NumberRange> Ranges { get; set; }
	}

    /// <summary>
	/// Defines a number field
	/// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/06")]
    [KnownType(typeof(IntegerField201606))]
    [KnownType(typeof(DoubleField201606))]
	public abstract class NumberField201606 : BaseField201606, INumberField
	{
		/// <summary>
		/// Gets or sets the maximum length
		/// </summary>
		[DataMember]
		public int? MaxLength { get; set; }

		/// <summary>
		/// Gets or sets the ranges
		/// </summary>
		[DataMember]
		public IEnumerable<NumberRange> Ranges { get; set; }
	}

    /// <summary>
    /// Defines a set field
    /// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2013/03")]
    public class SetField : BaseField, ISetField
    {
        /// <summary>
        /// Gets or sets the type of the field
        /// </summary>
        [DataMember]
        public override FieldDefinitionType FieldType
        {
            get
            {
                return FieldDefinitionType.Set;
            }
            // The deserializer writes FieldType here, but the value is discarded. FieldType stays
            // Set, consistent with the ListOfIntegersAnswerValue that Answer expects.
            set
            {
                // override the setter here, we will not accept changes to this property
            }
        }

        /// <summary>
        /// Gets or sets the categories
        /// </summary>
        [DataMember]
        public IEnumerable<EnumerationCategory> Categories { get; set; }

        /// <summary>
        /// Gets or sets the cardinality
        /// </summary>
        [DataMember]
        public int? Cardinality { get; set; }

        /// <summary>
        /// Gets or sets the answer of the field
        /// </summary>
        [DataMember]
        public ListOfIntegersAnswerValue Answer
        {
            get
            {
                // A multiple-choice answer is a ListOfIntegersAnswerValue. The cast returns null
                // when the slot is empty or holds another answer type.
                return _answer as ListOfIntegersAnswerValue;
            }
            set
            {
                // This stores the list unchanged. Neither Cardinality nor membership in Categories
                // is checked, and duplicates are not removed.
                _answer = value;
            }
        }

        /// <summary>
        /// Gets the categories as an IEnumerable of IEnumerationCategory
        /// </summary>
        /// <returns>An IEnumerable of IEnumerationCategory objects</returns>
        public IEnumerable<IEnumerationCategory> GetCategories()
        {
            // This returns the Categories reference itself, or null when it is unset. The result
            // is not copied, so callers see later changes.
            return Categories;
        }
    }

    /// <summary>
    /// Defines a set field
    /// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2013/03")]
    public class SetField2 : BaseField2, ISetField, IHasCategories2
    {
        /// <summary>
        /// Gets the type of the field
        /// </summary>
        public override FieldDefinitionType FieldType
        {
            get
            {
                return FieldDefinitionType.Set;
            }
        }
        /// <summary>
        /// Gets or sets the categories
        /// </summary>
        [DataMember]
        public IEnumerable<EnumerationCategory2> Categories { get; set; }

        /// <summary>
        /// Gets or sets the cardinality
        /// </summary>
        [DataMember]
        public int? Cardinality { get; set; }

        /// <summary>
        /// Gets or sets the answer of the field
        /// </summary>
        [DataMember]
        public ListOfIntegersAnswerValue Answer
        {
            get
            {
                // The cast returns null when _answer is unset or holds another type, so callers
                // must handle a missing answer.
                return _answer as ListOfIntegersAnswerValue;
            }
            set
            {
                // The value is stored as given. Cardinality and the category codes are not checked
                // here.
                _answer = value;
            }
        }

        /// <summary>
        /// Gets the categories as an IEnumerable of IEnumerationCategory
        /// </summary>
        /// <returns>An IEnumerable of IEnumerationCategory objects</returns>
        public IEnumerable<IEnumerationCategory> GetCategories()
        {
            // This returns the same sequence instance through covariance, and it is null when no
            // categories were sent.
            return Categories;
        }
    }

    /// <summary>
    /// Defines a set field
    /// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/11")]
    public class SetField201511 : BaseField201511, ISetField, IHasCategories2
    {
        /// <summary>
        /// Gets the type of the field
        /// </summary>
        public override FieldDefinitionType FieldType
        {
            get
            {
                return FieldDefinitionType.Set;
            }
        }
        /// <summary>
        /// Gets or sets the categories
        /// </summary>
        [DataMember]
        public IEnumerable<EnumerationCategory2> Categories { get; set; }

        /// <summary>
        /// Gets or sets the cardinality
        /// </summary>
        [DataMember]
        public int? Cardinality { get; set; }

        /// <summary>
        /// Gets or sets the answer of the field
        /// </summary>
        [DataMember]
        public ListOfIntegersAnswerValue Answer
        {
            get
            {
                return _answer as ListOfIntegersAnswerValue;
            }
            set
            {
                _answer = value;
            }
        }

        /// <summary>
        /// Gets the categories as an IEnumerable of IEnumerationCategory
        /// </summary>
        /// <returns>An IEnumerable of IEnumerationCategory objects</returns>
        public IEnumerable<IEnumerationCategory> GetCategories()
        {
            return Categories;
        }
    }

    /// <summary>
    /// Defines a set field
    /// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/03")]
    public class SetField201603 : BaseField201603, ISetField, IHasCategories2
    {
        /// <summary>
        /// Gets the type of the field
        /// </summary>
        public override FieldDefinitionType FieldType
        {
            get
            {
                return FieldDefinitionType.Set;
            }
        }
        /// <summary>
        /// Gets or sets the categories
        /// </summary>
        [DataMember]
        public IEnumerable<EnumerationCategory2> Categories { get; set; }

        /// <summary>
        /// Gets or sets the cardinality
        /// </summary>
        [DataMember]
        public int? Cardinality { get; set; }

        /// <summary>
        /// Gets or sets the answer of the field
        /// </summary>
        [DataMember]
        public ListOfIntegersAnswerValue Answer
        {
            get
            {
                return _answer as ListOfIntegersAnswerValue;
            }
            set
            {
                _answer = value;
            }
        }

        /// <summary>
        /// Gets the categories as an IEnumerable of IEnumerationCategory
        /// </summary>
        /// <returns>An IEnumerable of IEnumerationCategory objects</returns>
        public IEnumerable<IEnumerationCategory> GetCategories()
        {
            return Categories;
        }
    }

    /// <summary>
    /// Defines a set field
    /// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/06")]
    public class SetField201606 : BaseField201606, ISetField, IHasCategories2
    {
        /// <summary>
        /// Gets the type of the field
        /// </summary>
        public override FieldDefinitionType FieldType
        {
            get
            {
                return FieldDefinitionType.Set;
            }
        }
        /// <summary>
        /// Gets or sets the categories
        /// </summary>
        [DataMember]
        public IEnumerable<EnumerationCategory2> Categories { get; set; }

        /// <summary>
        /// Gets or sets the cardinality
        /// </summary>
        [DataMember]
        public int? Cardinality { get; set; }

        /// <summary>
        /// Gets or sets the answer of the field
        /// </summary>
        [DataMember]
        public ListOfIntegersAnswerValue Answer
        {
            get
            {
                return _answer as ListOfIntegersAnswerValue;
            }
            set
            {
                _answer = value;
            }
        }

        /// <summary>
        /// Gets the categories as an IEnumerable of IEnumerationCategory
        /// </summary>
        /// <returns>An IEnumerable of IEnumerationCategory objects</returns>
        public IEnumerable<IEnumerationCategory> GetCategories()
        {
            return Categories;
        }
    }

    /// <summary>
    /// Defines a string field
    /// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2013/03")]
    public class StringField : BaseField, IStringField
    {
        /// <summary>
        /// Gets or sets the type of the field
        /// </summary>
        [DataMember]
        public override FieldDefinitionType FieldType
        {
            get
            {
                return FieldDefinitionType.String;
            }
            // The deserializer writes FieldType here, but the value is ignored. FieldType stays
            // String, consistent with the StringAnswerValue that Answer expects.
            set
            {
                // override the setter here, we will not accept changes to this property
            }
        }

        /// <summary>
        /// Gets or sets the maximum length
        /// </summary>
        [DataMember]
        public int? MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the answer of the field
        /// </summary>
        [DataMember]
        public StringAnswerValue Answer
        {
            get
            {
                // The cast returns null when no answer is set or the slot holds a non-string
                // answer.
                return _answer as StringAnswerValue;
            }
            set
            {
                // This stores the value unchanged. MaxLength is not applied on assignment, so a
                // longer string is kept as is.
                _answer = value;
            }
        }
    }

    /// <summary>
    /// Defines a string field
    /// </summary>
    [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2015/06")]
    public class StringField2 : BaseField2, IStringField
    {
        /// <summary>
        /// Gets the type of the field
        /// </summary>
        public override FieldDefinitionType FieldType
        {
            get
            {
                return FieldDefinitionType.String;
            }
        }

        /// <summary>
        /// Gets or sets the maximum length
        /// </summary>
        [DataMember]
        public int? MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the answer of the field
        /// </summary>
        [DataMember]
        public StringAnswerValue Answer
        {
            get
            {
                // The cast returns null when the answer is empty or of another type.
                return _answer as StringAnswerValue;
            }
            set
            {
                // This stores the value unchanged, and MaxLength is not enforced here.
                _answer = value;
            }
        }
    }
}
