using System;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Runtime.RulesEngine
{
    /// <summary>
    /// Field values to send back in an update record.
    /// </summary>
    internal class UpdateFields : FieldDataCollection<FieldData, IFieldData>, IUpdateFieldCollection
    {
        internal UpdateFields()
        {
        }

        #region IUpdateFieldCollection Members

        /// <summary>
        /// A null field, or a field with no value, is skipped without error.
        /// </summary>
        public void AddCopyOf(IFieldData value)
        {
            if (value != null && value.Value != null)
            {
                Add(value.Name, value.Value.DataType).Value.Assign(value.Value);
            }
        }

        /// <summary>
        /// The field must have been added with its data type; the text is read as an untyped
        /// value (empty clears, DontKnow/Refusal are special answers). An unknown name is an ArgumentException.
        /// </summary>
        public void SetUntypedValue(string fieldName, string untypedValue)
        {
            FieldData field = GetField(fieldName) as FieldData;
            if (field == null)
            {
                throw new ArgumentException("Unknown field " + fieldName, "fieldName");
            }
            field.Value.Assign(untypedValue);
        }

        #endregion
    }
}
