/*
 * Builds new, empty value objects: CreateValue picks the concrete DataValue class that matches a
 * DataType, and CreateSpecialAnswerValue wraps a special answer name.
 */
using System;
using System.Linq;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Data.DataValues
{
    public static class ValueFactory
    {
        /// <summary>
        /// create a DataValue from a datatype
        /// </summary>
        public static DataValue CreateValue(DataType datatype)
        {
            switch (datatype)
            {
                case DataType.Classification:
                   return new ClassificationValue();
                case DataType.Date:
                   return new DateValue();
                case DataType.Enumeration:
                   return new EnumerationValue();
                case DataType.Integer:
                   return new IntegerValue();
                case DataType.Real:
                   return new RealValue();
                case DataType.Set:
                   return new SetValue();
                case DataType.String:
                   return new StringValue();
                case DataType.Time:
                   return new TimeValue();
            }
            // Any DataType without a case above ends here and yields null, so callers must check
            // the result before use.
            return null;
        }

	    public static ICoreDataValue CreateSpecialAnswerValue(string specialAnswerName)
	    {
            // The setters for AnswerStatus and SpecialAnswer on SpecialAnswerValue do nothing, so
            // the name given here cannot be changed afterwards.
            return new SpecialAnswerValue(specialAnswerName);
	    }
    }
}
