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

        #endregion
    }
}
