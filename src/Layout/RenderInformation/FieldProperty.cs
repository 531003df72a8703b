/*
 * Represents one property of a data field. Its definition supplies the name and value type, and it
 * owns a data value created for that type's data type. The typed accessors cast the definition's
 * value type and return null when the type is of another kind. The category collection is created
 * on first use and is shared by GetCategories and GetCategory.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public partial class FieldProperty : NamedDataObject, IDataValueObject
    {
        private BaseFieldPropertyDefinition _definition;
        private IDataValue _dataValue;
        private DataField _field;
        private FieldPropertyCategoryCollection _categories;
        /// <summary>
        /// Range error flag set from outside; HasRangeError combines it with the data value's own
        /// out-of-range state.
        /// </summary>
        private bool _hasRangeError;

        internal FieldProperty(BaseFieldPropertyDefinition definition, DataField field)
        {
            Name = definition.Name;
            _definition = definition;
            // The value is created once, from the data type the definition has at construction.
            // The definition is only assigned here.
            _dataValue = ValueFactory.CreateValue(ValueType.DataType);
            _field = field;
        }

        [DisallowInExpressionAttribute()]
        public override DataKind Kind
        {
            get
            {
                return DataKind.FieldProperty;
            }
        }

        [DisallowInExpressionAttribute()]
        public ValueType ValueType
        {
            get
            {
                return _definition.ValueType;
            }
        }


        /// <summary>
        /// Each typed view below is an "as" cast of ValueType, returning null when the value type
        /// is not of that kind.
        /// </summary>
        public EnumerationType EnumerationType
        {
            get
            {
                return ValueType as EnumerationType;
            }
        }
        public IntegerType IntegerType
        {
            get
            {
                return ValueType as IntegerType;
            }
        }
        public RealType RealType
        {
            get
            {
                return ValueType as RealType;
            }
        }
        public SetType SetType
        {
            get
            {
                return ValueType as SetType;
            }
        }
        public StringType StringType
        {
            get
            {
                return ValueType as StringType;
            }
        }
        public INumberType NumberType
        {
            get
            {
                return ValueType as INumberType;
            }
        }
        public bool HasOpenType
        {
            get
            {
                // True for string properties with no maximum length. It assumes that a String data
                // type always comes with a StringType value type.
                return DataType == DataType.String && !StringType.MaxLength.HasValue;
            }
        }
        public BaseFieldPropertyDefinition Definition
        {
            get
            {
                return _definition;
            }
        }

        public IDataValue DataValue
        {
            get
            {
                return _dataValue;
            }
        }

        public DataType DataType
        {
            get
            {
                return ValueType.DataType;
            }
        }

        public AnswerStatus AnswerStatus
        {
            get
            {
                return this.DataValue.AnswerStatus;
            }
        }

        public int IntegerValue
        {
            get
            {
                // Converts with rounding to the nearest integer, with ties going to the even
                // number: 2.5 gives 2 and 3.5 gives 4. Values outside the int range throw
                // OverflowException.
                return System.Convert.ToInt32(this.DecimalValue);
            }
            set
            {
                this.DecimalValue = value;
            }
        }
        
        public bool HasRangeError
        {
            get
            {
                // Setting this to false does not clear an error coming from the data value,
                // because the getter ORs both sources.
                return _hasRangeError || DataValue.IsOutOfRange;
            }
            set
            {
                _hasRangeError = value;
            }
        }

        public DataField Field
        {
            get
            {
                return _field;
            }
        }

        public FieldPropertyCategoryCollection Categories
        {
            get
            {
                // The collection is created on first access and reused afterwards.
                if (_categories == null)
                {
                    _categories = new FieldPropertyCategoryCollection(this);
                }
                return _categories;
            }
        }

        public IEnumerable<BaseCategory> GetCategories()
        {
            return Categories.Values;
        }

        public BaseCategory GetCategory(int code)
        {
            return Categories.GetCategory(code);
        }

    }
}
