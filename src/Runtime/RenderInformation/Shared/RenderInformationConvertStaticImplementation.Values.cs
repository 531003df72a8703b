/*
 * Turns an answer received for rendering into a data value of the field's type. The field type
 * alone chooses the kind of value to create, and after that the answer's status decides what goes
 * into it: a special answer, a normal value, or nothing. A normal value is written through a cast
 * picked by the answer value's own data type, so that data type has to fit the value created for
 * the field type.
 */
using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
using AnswerStatus = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus;
using DataType = PritaNor.Blaise.Meta.ValueTypes.DataType;

namespace PritaNor.Blaise.Runtime.RenderInformation.Shared
{
    internal partial class RenderInformationConvertStaticImplementation
    {
        /// <summary>
        /// Gets the data value of an answer of the given field type: a new value of the matching
        /// data type (Double is Real) holding the answer, its special answer, or nothing when the
        /// answer is missing or empty. A field type without a data value gives null.
        /// </summary>
        public IDataValue ExtractDataValue(BaseAnswerValue answer, FieldDefinitionType fieldType)
        {
            IDataValue retVal = null;
            // Double and Real fields both get a Real value; any field type not listed leaves
            // retVal null.
            switch (fieldType)
            {
                case FieldDefinitionType.String: retVal = ValueFactory.CreateValue(DataType.String); break;
                case FieldDefinitionType.Double:
                case FieldDefinitionType.Real: retVal = ValueFactory.CreateValue(DataType.Real); break;
                case FieldDefinitionType.Integer: retVal = ValueFactory.CreateValue(DataType.Integer); break;
                case FieldDefinitionType.Date: retVal = ValueFactory.CreateValue(DataType.Date); break;
                case FieldDefinitionType.Time: retVal = ValueFactory.CreateValue(DataType.Time); break;
                case FieldDefinitionType.Enumeration: retVal = ValueFactory.CreateValue(DataType.Enumeration); break;
                case FieldDefinitionType.Classification: retVal = ValueFactory.CreateValue(DataType.Classification); break;
                case FieldDefinitionType.Set: retVal = ValueFactory.CreateValue(DataType.Set); break;
            }
            // An unlisted field type gives null, while a missing answer on a listed type gives a
            // new, empty value.
            if (retVal == null || answer == null)
            {
                return retVal;
            }

            // A special answer is copied and no value is read, even if one is present; any other
            // status, or a normal answer without a value, leaves the value empty.
            if (answer.Status == AnswerStatus.SpecialAnswer)
            {
                retVal.SpecialAnswer = answer.SpecialAnswer;
            }
            else if (answer.Status == AnswerStatus.Normal && answer.BaseValue != null)
            {
                BaseObjectValue value = answer.BaseValue;
                // The cast is chosen by the answer value's data type, not by the field type; a
                // data type not listed here leaves the value empty.
                switch (value.DataType)
                {
                    case ValueDataType.String:
                        ((IDataValue<string>)retVal).Value = ((StringObjectValue)value).Value;
                        break;
                    case ValueDataType.Integer:
                        // An enumeration holds its code as int, an integer or real as decimal.
                        if (retVal is IDataValue<int>)
                            ((IDataValue<int>)retVal).Value = ((IntegerObjectValue)value).Value;
                        else
                            ((IDataValue<decimal>)retVal).Value = ((IntegerObjectValue)value).Value;
                        // For example, integer 3 on an Enumeration field is stored as int 3, while
                        // on an Integer or Real field it is stored as decimal 3.
                        break;
                    case ValueDataType.Decimal:
                        ((IDataValue<decimal>)retVal).Value = ((DecimalObjectValue)value).Value;
                        break;
                    case ValueDataType.Date:
                        ((IDataValue<DateTime>)retVal).Value = ((DateObjectValue)value).Value;
                        break;
                    case ValueDataType.Time:
                        ((IDataValue<DateTime>)retVal).Value = new DateTime(((TimeObjectValue)value).Value.Ticks);
                        break;
                    case ValueDataType.ListOfIntegers:
                        ((IDataValue<int[]>)retVal).Value = ((ListOfIntegersObjectValue)value).Value;
                        break;
                }
            }
            return retVal;
        }
    }
}
