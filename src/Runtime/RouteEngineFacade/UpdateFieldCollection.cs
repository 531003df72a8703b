using System.Collections.Generic;

using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    class UpdateFieldCollection : IdentifiableInterfaceCollection<FieldData, IFieldData>, IUpdateFieldCollectionEx
    {
        IDataRecord _record;

        internal UpdateFieldCollection(IDataRecord record): base(new List<FieldData>())
        {
            _record = record;
        }

        #region IUpdateFieldCollection Members

        /// <summary>
        /// The datatype argument is ignored, and a repeated name returns the existing entry. An
        /// unknown name gives a null field wrapped in FieldData.
        /// </summary>
        public IFieldData Add(string name, DataType datatype)
        {
            IDataField field = _record.GetField(name) as IDataField;
            int index = IndexOf(name);
            if (index < 0)
            {
                FieldData data = new FieldData(field);
                base.Add(data);
                return data;
            }
            return this[index];
        }

        /// <summary>
        /// Entries whose value is null are skipped.
        /// </summary>
        public void AddCopyOf(IFieldData value)
        {
            if (value != null && value.Value != null)
                this.Add(value.Name, value.Value.DataType).Value.Assign(value.Value);
        }

        /// <summary>
        /// Replaces the whole content; a null sequence leaves the collection empty.
        /// </summary>
        public void Assign(IEnumerable<IFieldData> fields)
        {
            Clear();
            if (fields != null)
                foreach (IFieldData field in fields)
                    AddCopyOf(field);
        }

        public void SetUntypedValue(string fieldName, string untypedValue)
        {
            IDataField field = _record.GetField(fieldName) as IDataField;
            // A primary key field whose answer status is not the default keeps its value, yet it
            // is still added to the collection below so callers see it as updated.
            if (field.Value.AnswerStatus != default(AnswerStatus) && field.IsPrimaryKeyField)
            {
                // skip the setting, so that the field gets automatically filled by the datamodel executor
                // even when we know that updating an autokeyfield is worthless, checks/questions use this variable to determine if they have
                // to perform a datamodel executor (in case of an active dataentry session)
            }
            else
                field.Value.Assign(untypedValue);
            int index = IndexOf(fieldName);
            if (index < 0)
            {
                FieldData data = new FieldData(field);
                base.Add(data);
            }
        }
        #endregion

        // used in Datasessions to check if data has to be saved at all
        public bool ContainsData { get { return this.Count > 0; } }

        #region IUpdateFieldCollectionEx Members

        /// <summary>
        /// Lookup that adds an entry for the name if none exists yet.
        /// </summary>
        public IUpdateField GetUpdateField(string name)
        {
            return this.Add(name, DataType.Undefined) as IUpdateField;
        }

        #endregion
    }
}
