/*
 * Adds a Name property to a value object. The name is exposed to XML as the Name attribute and is
 * left out there when it is empty.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public class NamedValuePropertiesObject : ValuePropertiesObject
    {
        internal const string NameName = "Name";

        protected override void InitProperties()
        {
            base.InitProperties();

            // The name takes one fixed value: it cannot be styled or made conditional.
            AddProperty(NameName, new Property<string>(string.Empty)
            {
                IsStyleable = false,
                IsConditionalValueAllowed = false
            });
        }


        public Property<string> Name
        {
            get { return GetProperty(NameName) as Property<string>; }
        }
        [XmlAttribute(AttributeName = NameName)]
        public string NameProperty
        {
            get { return Name.TypedValue; }
            set { Name.SetTypedExplicit(value); }
        }
        /// <summary>
        /// An empty name is left out of the XML.
        /// </summary>
        public virtual bool ShouldSerializeNameProperty()
        {
            return
                !string.IsNullOrEmpty(NameProperty);
        }
        public string GetName()
        {
            return (string)Name.Value;
        }

        /// <summary>
        /// Overridden so that Clone yields this type and keeps the same type context provider.
        /// </summary>
        protected override ValuePropertiesObject Create()
        {
            return new NamedValuePropertiesObject
            {
                TypeContextProvider = TypeContextProvider
            };
        }
    }
}
