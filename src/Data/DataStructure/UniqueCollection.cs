/*
 * Lists that accept an item only once through AddNewItem, plus a field list that can pass a failed
 * check to each of its fields and expose them as field data.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DataStructure
{
    // A collection of uniquely identifiable objects, that means objects that can only be included once.
    public abstract class UniqueCollection<T> : List<T>
    {
        protected UniqueCollection()
        {
        }

        /// <summary>
        /// Returns false for null or for an item already present by Contains equality, so the
        /// caller can tell whether it was added. The inherited Add still accepts duplicates.
        /// </summary>
        internal bool AddNewItem(T field)
        {
            if ((field != null) && !base.Contains(field))
            {
                base.Add(field);
                return true;
            }

            return false;
        }
    }

    public class UniqueDataFieldCollection : UniqueCollection<IDataField>, IDataFieldCollection
    {
        internal UniqueDataFieldCollection()
        {
        }

        /// <summary>
        /// Casts each item to DataField, so any other implementation of IDataField in the list
        /// makes the cast throw.
        /// </summary>
        internal void AddFailedCheck(BaseCheck check)
        {
            foreach (var element in this)
            {
                var dataField = (DataField)element;
                dataField.AddFailedCheck(check);
            }
        }

        public System.Collections.Generic.IEnumerable<PritaNor.Blaise.Data.Shared.IFieldData> GetFieldData()
        {
            return new PritaNor.Blaise.Shared.Collections.EnumerableConvertor<IDataField, PritaNor.Blaise.Data.Shared.IFieldData>(this);
        }
    }
}
