/*
 * Adapts a data-structure field to the rules-engine field interfaces. Name, value, properties and
 * the primary-key flag are read from the wrapped field on each access instead of being copied.
 */
using System;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class FieldData : IUpdateField, IIdentifiableObject
    {
        private IDataField _field;

        internal FieldData(IDataField field)
        {
            _field = field;
        }

        /// <summary>
        /// Gives internal callers the wrapped field itself.
        /// </summary>
        protected internal IDataField GetField()
        {
            return _field;
        }

        #region IFieldData Members

        public string Name
        {
            get { return _field.FullName; }
        }

        public IDataValue Value
        {
            get { return _field.Value; }
        }

        #endregion

        #region IIdentifiableObject Members

        /// <summary>
        /// Key is the field's full name, the same text as Name, so an object's key always matches
        /// its field's identity.
        /// </summary>
        public string Key
        {
            get { return _field.FullName; }
        }

        /// <summary>
        /// The key always follows the wrapped field's name, so setting it is refused with
        /// NotSupportedException.
        /// </summary>
        public void SetKey(string value)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IPropertyDataContainer Members

        public IPropertyData GetProperty(string name)
        {
            return _field.FieldProperties.GetItem(name);
        }

        public System.Collections.Generic.IEnumerable<IPropertyData> PropertyValues
        {
            // Each read creates a new converter over the field's properties, presenting each
            // IFieldProperty as IPropertyData.
            get { return new EnumerableConvertor<IFieldProperty, IPropertyData>(_field.FieldProperties); }
        }

        #endregion

        #region IFieldDataEx Members

        public Boolean IsPrimaryKeyField
        {
            get { return _field.IsPrimaryKeyField; }
        }

        #endregion
    }
}
