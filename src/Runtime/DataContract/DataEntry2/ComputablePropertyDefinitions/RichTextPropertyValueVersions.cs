/*
 * Version-specific contracts for a constant rich-text property value. Each class pairs one
 * ConstantPropertyValue base with one rich-text type and serializes under its own namespace
 * constant. GetValue exposes the payload through IRichText, so callers can read any version
 * without knowing its concrete type.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_12)]
    public class RichTextPropertyValue4 : ConstantPropertyValue4, IRichTextPropertyValue
    {
        [DataMember]
        public RichText7 Value { get; set; }
        /// <summary>
        /// Returns the deserialized object as it is; if the Value element was absent on read, this
        /// is null.
        /// </summary>
        public IRichText GetValue() => Value;
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_06)]
    public class RichTextPropertyValue8 : ConstantPropertyValue8, IRichTextPropertyValue
    {
        [DataMember]
        public RichText8 Value { get; set; }
        public IRichText GetValue() => Value;
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_11)]
    public class RichTextPropertyValue201511 : ConstantPropertyValue201511, IRichTextPropertyValue
    {
        [DataMember]
        public RichText201511 Value { get; set; }
        public IRichText GetValue() => Value;
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_03)]
    public class RichTextPropertyValue201603 : ConstantPropertyValue201603, IRichTextPropertyValue
    {
        [DataMember]
        public RichText201603 Value { get; set; }
        public IRichText GetValue() => Value;
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_06)]
    public class RichTextPropertyValue201606 : ConstantPropertyValue201606, IRichTextPropertyValue
    {
        /// <summary>
        /// This newest class still carries RichText201603, so its payload keeps that type's
        /// contract while the wrapper uses the newer namespace.
        /// </summary>
        [DataMember]
        public RichText201603 Value { get; set; }
        public IRichText GetValue() => Value;
    }
}
