/*
 * A properties object that holds a ValueAsString text value, which may be empty and is written as
 * an XML attribute only when it is not empty. Clone builds the object through the virtual Create,
 * so subclasses clone as their own type. CopyTo then copies each property that the target also
 * has, matched by name.
 */
using PritaNor.Blaise.Layout.Types;
using System.Xml.Serialization;
using System;

namespace PritaNor.Blaise.Layout.Actions
{
    public class ValuePropertiesObject : TypeContextPropertiesObject, ICloneable
    {
        internal const string ValueAsStringName = "ValueAsString";

        public ValuePropertiesObject()
        {
        }


        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(ValueAsStringName, new Property<string>(string.Empty)
            {
                IsStyleable = false,
                IsEmptyAllowed = true
            });
        }

        public Property<string> ValueAsString
        {
            get { return GetProperty(ValueAsStringName) as Property<string>; }
        }

        /// <summary>
        /// The getter reads the property's ToString and the setter calls its SetValue, while
        /// GetValueAsString reads TypedValue.
        /// </summary>
        [XmlAttribute(AttributeName = ValueAsStringName)]
        public string ValueAsStringProperty
        {
            get { return ValueAsString.ToString(); }
            set { ValueAsString.SetValue(value); }
        }
        public virtual bool ShouldSerializeValueAsStringProperty()
        {
            return
                !string.IsNullOrEmpty(this.ValueAsStringProperty);
        }

        public string GetValueAsString() 
        {
            return ValueAsString.TypedValue;
        }

        protected virtual ValuePropertiesObject Create()
        {
            return new ValuePropertiesObject
            {
                TypeContextProvider = TypeContextProvider
            };
        }

        /// <summary>
        /// Properties missing on the target are skipped, so copying into a base-type object drops
        /// the extra properties of a subclass, such as Name.
        /// </summary>
        public virtual void CopyTo(ValuePropertiesObject target)
        {
            foreach (var property in Properties)
            {
                if (target.HasProperty(property.Name))
                    property.CopyTo(target.GetProperty(property.Name), true);
            }
        }
        #region ICloneable Members

        public object Clone()
        {
            var target = Create();
            CopyTo(target);
            return target;
        }

        #endregion
    }
}
