/*
 * Creates the properties of one data field on demand. A property object exists only after the
 * first GetProperty call whose name matches a definition, and later calls return that same
 * instance through the name index. The system definitions are the default source. Every added
 * property's value changes are forwarded through the collection's ValueChanged event, so a
 * listener subscribes once to the collection instead of to each property.
 */
using System;
using System.Linq;
using PritaNor.Blaise.Data.DataValues;
using System.ComponentModel;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Meta.ValueTypes;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class FieldPropertyCollection : NamedDataObjectCollection<FieldProperty>
    {
        private BaseFieldPropertyDefinitionCollection _definitions;
        private DataField _field;

        internal FieldPropertyCollection(DataField field) : this(BaseFieldPropertyDefinitionCollection.SystemFieldPropertyDefinitions, field)
        {
        }

        internal FieldPropertyCollection(BaseFieldPropertyDefinitionCollection definitions, DataField field)
        {
            _definitions = definitions;
            _field = field;
        }

        /// <summary>
        /// Returns the field property with the given name, creating it from its definition when needed. Returns null if there is no matching definition
        /// </summary>
        [AllowInExpressionAttribute()]
        public FieldProperty GetProperty(string name)
        {
            // Fast path: a property already created is found through the inherited
            // case-insensitive name index.
            int idx = IndexOf(name);
            if (idx >= 0)
            {
                return this[idx];
            }
            if (!String.IsNullOrEmpty(name))
            {
                // Definition names are matched ignoring case, like the index. The new property is
                // added so the next call takes the fast path.
                BaseFieldPropertyDefinition definition = _definitions.Find(
                    fp => name.Equals(fp.Name, StringComparison.OrdinalIgnoreCase));
                if (definition != null)
                {
                    FieldProperty val = new FieldProperty(definition, _field);
                    Add(val);
                    return val;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns whether the name exists in the collection or in the definitions
        /// </summary>
        [AllowInExpressionAttribute()]
        public bool PropertyExists(string name)
        {
            if (this.IndexOf(name) >= 0)
                return true;

            // Also true for a defined name whose property has not been created yet, and this check
            // creates nothing.
            return !String.IsNullOrEmpty(name) && _definitions.Any(
                        fp => name.Equals(fp.Name, StringComparison.OrdinalIgnoreCase));
        }


        internal ValueType GetPropertyType(string name)
        {
            // The type comes from the definitions, so it is available before the property object
            // exists.
            return _definitions.GetValueType(name);
        }
        protected override void InitItem(FieldProperty item)
        {
            base.InitItem(item);
            // InitItem runs inside Add before the item is stored, so every property in the
            // collection is subscribed.
            item.DataValue.Changed += new EventHandler<PropertyChangedEventArgs>(DataValue_Changed);
        }

        private void DataValue_Changed(object sender, PropertyChangedEventArgs e)
        {
            // Listeners see the collection as sender, not the property; the event args are passed
            // through unchanged.
            if(ValueChanged != null)
                ValueChanged(this,e);
        }

        public event EventHandler<System.ComponentModel.PropertyChangedEventArgs> ValueChanged;
    }
}
