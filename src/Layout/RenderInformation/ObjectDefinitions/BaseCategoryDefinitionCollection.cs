/*
 * Holds a field's category definitions and fills itself from the datamodel. Setting Parent copies
 * the field's value type, and the ValueType setter then creates one item per datamodel category
 * through the abstract CreateItem, which lets subclasses choose the item type. Add ties each item
 * to the parent field, rejects fields that are neither enumeration nor set, and replaces an item
 * with the same key instead of appending it.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    public abstract class BaseCategoryDefinitionCollection : IdentifiableCollection<BaseCategoryDefinition>
    {
        private FieldDefinition _parent;

        protected abstract BaseCategoryDefinition CreateItem(Meta.ValueTypes.Category category);

        [XmlIgnore]
        public FieldDefinition Parent
        {
            get { return _parent; }
            internal set
            {
                _parent = value;
                if (value != null)
                {
                    // Seeds items only when the collection is still empty, so setting the parent
                    // again does not duplicate categories.
                    ValueType = _parent.ValueType;
                }
            }
        }

        internal BaseCategoryDefinitionCollection()
        {
        }

        internal BaseCategoryDefinitionCollection(FieldDefinition parent)
        {
            Parent = parent;
        }

        internal PritaNor.Blaise.Meta.ValueTypes.ValueType ValueType
        {
            set
            {
                if ((value != null) && (Count == 0))
                {
                    EnumerationType enumerationValueType = null;
                    switch (value.DataType)
                    {
                        case DataType.Enumeration:
                            enumerationValueType = value as EnumerationType;
                            break;

                        // For a set, the categories come from its member type; for example, a set
                        // over an enumeration with three categories yields three items.
                        case DataType.Set:
                            enumerationValueType = ((SetType)value).MemberType;
                            break;

                    }
                    if (enumerationValueType != null)
                    {
                        // add values from datamodel to collection
                        foreach (Meta.ValueTypes.Category category in enumerationValueType.Categories)
                        {
                            Add(CreateItem(category));
                        }
                    }
                }
            }
        }

        public override void Add(BaseCategoryDefinition item)
        {
            item.Parent = _parent;
            // A null parent, or a parent without a value type, skips the type check, so a detached
            // collection accepts any item.
            if (_parent != null && _parent.ValueType != null &&
                _parent.ValueType.DataType != DataType.Enumeration && _parent.ValueType.DataType != DataType.Set)
            {
                throw new InvalidOperationException(
                    string.Format("Cannot add category to field {0} of type {1}", _parent.Name, _parent.ValueType.DataType));
            }
            // An item whose key already exists keeps that position but replaces the old item.
            int index = IndexOf(item.Key);
            if (index >= 0)
            {
                // override existing category info
                this[index] = item;
            }
            else
            {
                base.Add(item);
            }
        }

        /// <summary>
        /// True when any item's text is a single variable element; an empty collection yields
        /// false.
        /// </summary>
        public Boolean CanHaveEmptyItems
        {
            get
            {
                var ret = false;
                foreach (var item in this)
                {
                    ret = (ret || item.CanHaveEmptyText);
                }
                return ret;
            }
        }
    }
}
