using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A Field holding a answerable value.
    /// </summary>
    public partial class DataField : Field, IDataValueObject
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="DataField"/> class.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <param name="valueType">The type of the field.</param>
        /// <param name="isCritital">A value indicating whether the field is critical.</param>
        /// <param name="isRequired">A value indicating whether the field must be answered.</param>
        public DataField(string name, PritaNor.Blaise.Meta.ValueTypes.ValueType valueType, bool isCritital, bool isRequired, FieldOrigin origin = FieldOrigin.Route)
        {
            this.Name = name;
            _valueType = valueType;
            _isCritical = isCritital;
            _isRequired = isRequired;
            // The data value must exist before ErrorCollection is built, because that constructor
            // subscribes to DataValue.Changed.
            _dataValue = ValueFactory.CreateValue(valueType.DataType);
            _specialAnswers = new List<string>();
            _errors = new ErrorCollection(this);
            _typeName = string.Empty;
            _origin = origin;
        }

        #region Properties

        /// <summary>
        /// Gets the ValueType of the value of this field.
        /// </summary>
        [DisallowInExpression]
        public PritaNor.Blaise.Meta.ValueTypes.ValueType ValueType
        {
            get { return _valueType; }
        }

        /// <summary>
        /// Gets the ClassificationType of this field when the field has a classification type.
        /// </summary>
        /// <returns>The classification type if the field has such a type; null otherwise.</returns>

        public ClassificationPseudoType ClassificationType
        {
            get
            {
                // Each typed view is a plain cast and returns null when the value type is of
                // another kind.
                return _valueType as ClassificationPseudoType;
            }
        }

        /// <summary>
        /// Gets the EnumerationType of this field when the field has an enumeration type.
        /// </summary>
        /// <returns>The enumeration type if the field has such a type; null otherwise.</returns>

        public EnumerationType EnumerationType
        {
            get
            {
                return _valueType as EnumerationType;
            }
        }

        /// <summary>
        /// Gets the IntegerType of this field when the field has an integer type.
        /// </summary>
        /// <returns>The integer type if the field has such a type; null otherwise.</returns>

        public IntegerType IntegerType
        {
            get
            {
                return _valueType as IntegerType;
            }
        }

        /// <summary>
        /// Gets the RealType of this field when the field has a decimal type.
        /// </summary>
        /// <returns>The real type if the field has such a type; null otherwise.</returns>

        public RealType RealType
        {
            get
            {
                return _valueType as RealType;
            }
        }

        /// <summary>
        /// Gets the SetType of this field when the field has a set type.
        /// </summary>
        /// <returns>The set type if the field has such a type; null otherwise.</returns>

        public SetType SetType
        {
            get
            {
                return _valueType as SetType;
            }
        }

        /// <summary>
        /// Gets the StringType of this field when the field has a string type.
        /// </summary>
        /// <returns>The string type if the field has such a type; null otherwise.</returns>

        public StringType StringType
        {
            get
            {
                return _valueType as StringType;
            }
        }

        /// <summary>
        /// Gets the NumberType of this field when the field has a number type.
        /// </summary>
        /// <returns>The numeric type if the field has such a type; null otherwise.</returns>

        public INumberType NumberType
        {
            get
            {
                return _valueType as INumberType;
            }
        }      

        /// <summary>
        /// Gets the data value of the field.
        /// </summary>
        public IDataValue DataValue
        {
            get { return _dataValue; }
        }

        /// <summary>
        /// Gets the data type of the field.
        /// </summary>
        public PritaNor.Blaise.Meta.ValueTypes.DataType DataType
        {
            get { return this.ValueType.DataType; }
        }

        /// <summary>
        /// Gets the answer status, i.e. unanswered, blank, interrupted, refused, don't know or an answer.
        /// </summary>
        public AnswerStatus AnswerStatus
        {
            get
            {
                return this.DataValue.AnswerStatus;
            }
        }
        /// <summary>
        ///Gets the special answser 
        /// </summary>
        /// <remarks>
        /// Returns empty string when the data value is not special.
        /// </remarks>

        public string SpecialAnswer
        {
            get
            {
                // Statuses other than Special report String.Empty. The setter writes straight to
                // the data value regardless of status.
                return (this.AnswerStatus == AnswerStatus.SpecialAnswer) ? this.DataValue.SpecialAnswer : String.Empty;
            }
            set
            {
                this.DataValue.SpecialAnswer = value;
            }

        }

        /// <summary>
        /// Gets or sets the <see cref="Int32"/> value of the field.
        /// </summary>

        public int IntegerValue
        {
            get
            {
                // Convert.ToInt32 rounds instead of truncating, with halves going to the even
                // neighbour (2.5 gives 2, 3.5 gives 4). It throws OverflowException outside the
                // Int32 range.
                return System.Convert.ToInt32(this.DecimalValue);
            }
            set
            {
                this.DecimalValue = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the field has an open text type.
        /// </summary>

        public bool HasOpenType
        {
            get
            {
                // Open means a string type with no MaxLength set.
                return (this.ValueType.DataType == PritaNor.Blaise.Meta.ValueTypes.DataType.String) && (!this.StringType.MaxLength.HasValue);
            }
        }

        /// <summary>
        /// A collection of all the special answers of this <see cref="DataField"/>.
        /// </summary>        
        public List<string> SpecialAnswers
        {
            get { return _specialAnswers; }
        }

        /// <summary>
        /// Gets a value indicating whether a particular special answer is allowed.
        /// </summary>
        /// <param name="specialAnswer">The special answer to investigate.</param>
        /// <returns>True if the special answer is allowed for the field; false otherwise.</returns>
        [AllowInExpression]
        public bool IsSpecialAnswerAllowed(string specialAnswer)
        {
            // A null answer gives false. Matching against the allowed list is case-insensitive.
            return ((specialAnswer != null)) && this.SpecialAnswers.Contains<String>(specialAnswer, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The errors for the field.
        /// </summary>
        /// <remarks>
        /// This collection contains route error messages and signal error messages.
        /// </remarks>
        /// 
        public ErrorCollection Errors
        {
            get
            {
                return _errors;
            }
        }

        public EditMode EditMode { get; set; }

        /// <summary>
        ///  Gets or sets a value indicating whether the field has been visited.
        /// </summary>
        /// <value>
        ///  True if the field has been visited; otherwise, false.
        /// </value>
        public bool IsVisited
        {
            get
            {
                // A field without an IsVisited property counts as not visited.
                int index = this.FieldProperties.IndexOf("IsVisited");
                if (index >= 0)
                {
                    IEnumerationValue isVisited = FieldProperties[index].DataValue as IEnumerationValue;
                    // The field counts as visited only when the property is answered with code 1.
                    // Unanswered or code 0 both read as not visited.
                    return ((isVisited.AnswerStatus == AnswerStatus.Response) && (isVisited.Value == BaseFieldPropertyDefinitionCollection.trueValue));
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // if an error has been triggered (IsVisited == true) and an action needs to be fired again, IsVisited needs to be set!
                this.SetIsVisited(value);
            }
        }

        /// <summary>
        /// Set IsVisited of the field (optionally using notification)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="notify"></param>
        public void SetIsVisited(bool value, bool notify = true)
        {
            // This is evaluated before the write, so the notification fires only on a not-visited
            // to visited change with notify on.
            bool isNotVisitedYet = notify && value && !IsVisited;

            // Set IsVisited regardless of its current status.  
            IEnumerationValue dataValue = this.FieldProperties.GetProperty("IsVisited").DataValue as IEnumerationValue;

            // The value is written even when it is unchanged.
            dataValue.Value = value ? BaseFieldPropertyDefinitionCollection.trueValue : BaseFieldPropertyDefinitionCollection.falseValue;

            if (isNotVisitedYet)
            {
                // Visiting changes the relevance of route, signal and check errors, so the
                // collection is told to re-announce FirstRelevant.
                this.Errors.FieldIsVisited();
            }
        }

        /// <summary>
        /// Gets the field properties for the field..
        /// </summary>
        /// <remarks>
        /// When the collection has not been created yet,  new instance is 
        /// created on first access of this property.
        /// </remarks>

        public FieldPropertyCollection FieldProperties
        {
            get
            {
                // The collection is built on first access with whatever PropertyDefinitions holds
                // at that moment. Assigning PropertyDefinitions later does not rebuild it.
                if (_fieldProperties == null)
                {
                    if (this.PropertyDefinitions != null)
                        _fieldProperties = new FieldPropertyCollection(this.PropertyDefinitions, this);
                    else
                        _fieldProperties = new FieldPropertyCollection(this);
                }

                return _fieldProperties;
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether the datafield has field properties
        /// </summary>  
        public bool HasFieldProperties
        {
            get
            {
                // Unlike FieldProperties, this does not create the collection. It is true only
                // after FieldProperties has been read once.
                return _fieldProperties != null;
            }
        }

        /// <summary>
        /// Gets or sets the lookup information.
        /// </summary>
        public ILookupInformation LookupInformation { get; set; }

        /// <summary>
        /// The first error of the field that is relevant.
        /// </summary>
        private Error FirstRelevantError
        {
            get
            {
                Error result = null;

                // The scan stops at the first relevant error, so list order decides which one is
                // returned.
                for (int i = 0; (i < this.Errors.Count) && (result == null); ++i)
                {
                    if (this.Errors[i].IsRelevant)
                    {
                        result = Errors[i];
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the collection of categories of the field.
        /// </summary>
        /// <remarks>
        /// This property exposes all the categories that this field can assume.
        /// When the field does not have a classification or enumeration type, the
        /// collection will be empty.
        /// </remarks>
        public CategoryCollection Categories
        {
            get
            {
                // Categories are built once, on first access, from the value type. Fields that are
                // neither enumeration nor set get an empty collection.
                if (_categories == null)
                {
                    _categories = new CategoryCollection(this);
                }
                return _categories;
            }
        }


        /// <summary>
        /// Gets a value indicating whether the field is critical.
        /// </summary>
        /// <remarks>
        /// This value is true when the field is referred to in the CHECK routine.
        /// </remarks>        
        public bool IsCritical
        {
            get
            {
                return _isCritical;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the field is required.
        /// </summary>
        public bool IsRequired
        {
            get
            {
                return _isRequired;
            }
        }

        /// <summary>
        /// Gets the origin of the field, i.e.whether is a route field, system field or context field.
        /// </summary>
        /// <returns> <see cref="FieldOrigin"/></returns>
        public PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.FieldOrigin Origin
        {
            get
            {
                return _origin;
            }
        }

        /// <summary>
        /// Gets the system type name of the field.
        /// </summary>
        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        /// <summary>
        /// Returns a category by its code.
        /// </summary>
        /// <param name="code">The code of the category.</param>
        /// <returns>The <see cref="Category"/>, iff it exists; null otherwise.</returns>

        public BaseCategory GetCategory(int code)
        {
            // An unknown code gives null instead of throwing.
            return Categories.ContainsKey(code) ? Categories[code] : null;

        }

        /// <summary>
        /// Returns a category by its code.
        /// </summary>
        /// <param name="code">The code of the category.</param>
        /// <returns>The <see cref="Category"/>, iff it exists; null otherwise.</returns>

        [AllowInExpression]
        public Category GetCategoryByCode(int code)
        {
            return GetCategory(code) as Category;
        }

        /// <summary>
        /// Returns a category by its name.
        /// </summary>
        /// <param name="name">The name of the category.</param>
        /// <returns>The <see cref="Category"/>, iff it exists; null otherwise.</returns>
        [AllowInExpression]
        public Category GetCategoryByName(String name)
        {
            return this.Categories.GetCategoryByName(name);
        }

        /// <summary>
        /// Gets or sets the collection of checks referring to this field.
        /// </summary>
        internal CheckCollection UpdateChecks
        {
            // FieldCollection.InitItem assigns one CheckCollection that is shared by all fields of
            // that collection. It is null until then.
            get
            {
                return _updateChecks;
            }
            set
            {
                _updateChecks = value;
            }
        }

        /// <summary>
        /// Gets or sets the property definitions for the field..
        /// </summary>
        internal BaseFieldPropertyDefinitionCollection PropertyDefinitions
        {
            // FieldCollection.InitItem assigns this before the first read of FieldProperties,
            // which captures the value.
            get
            {
                return _propertyDefinitions;
            }
            set
            {
                _propertyDefinitions = value;
            }
        }

        /// <summary>
        /// Gets all the errors of the field.
        /// </summary>
        /// <returns></returns>
        public override ErrorCollectionBase GetErrors()
        {
            return this.Errors;
        }
        #endregion

        #region Override
        public override string ToString()
        {
            return String.Format("DataField ({0}, {1}, {2})", this.Name, this._typeName, this._valueType.DataType);
        }
        #endregion
        
        #region Categories

public IEnumerable<BaseCategory> GetCategories()
        {
            return this.Categories.Values;
        }
        #endregion

        #region Data Members

        // model information
        private PritaNor.Blaise.Meta.ValueTypes.ValueType _valueType;
        private CategoryCollection _categories;
        private bool _isCritical;

        // instance information
        private PritaNor.Blaise.Data.DataValues.IDataValue _dataValue;

        private List<string> _specialAnswers;
        private ErrorCollection _errors;
        private CheckCollection _updateChecks;
        private BaseFieldPropertyDefinitionCollection _propertyDefinitions;
        private FieldPropertyCollection _fieldProperties;

        /// <summary>
        /// The constructor always overwrites this initial value with its isRequired argument.
        /// </summary>
        private bool _isRequired = true;
        private string _typeName;

        private FieldOrigin _origin;
        #endregion
    }
}
