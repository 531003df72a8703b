/*
 * Keeps named style values in a case-insensitive dictionary and turns them to and from XML, with
 * each entry written as a StyleElement holding a Name, a short Type name and a Value string.
 * WriteXml gets the short name from GetShortTypeName and the text from GetValueString. ReadXml
 * maps the short name back with GetFullTypeName, resolves the Type and rebuilds the value with
 * CreateStyleObject through the type's TypeConverter. Clone and Equals both go through
 * SerializeToString, so they see only what survives that round trip. The Move methods reorder
 * entries by rebuilding the dictionary, and the medium methods forward to values that implement
 * IContainsMedium.
 */
namespace PritaNor.Blaise.Layout.Types
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using PritaNor.Blaise.Layout.Shared;

    /// <summary>
    /// a Style can be a serilized Collection
    /// </summary>
    [XmlInclude(typeof(Brush))]
    public class StyleElement
    {
        /// <summary>
        /// One serialized entry; all three members are written as attributes of the StyleElement
        /// element.
        /// </summary>
        [XmlAttribute]
        public string Name { set; get; }

        [XmlAttribute]
        public string Type { set; get; }

        [XmlAttribute]
        public string Value { set; get; }
    }

    /// <summary>
    /// A class to serialize a Collection(the Style)
    /// </summary>
    public class Style : IXmlSerializable
    {
        /// <summary>
        /// Keys compare ignoring case, so "Margin" and "margin" name one entry; every rebuild in
        /// the Move methods recreates the same comparer.
        /// </summary>
        public Style()
        {
            _items = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Deep copy by writing to XML and reading back. Entries with null values are dropped, and
        /// each value is rebuilt from its string, so a value whose converter cannot read its own
        /// text becomes null in the copy.
        /// </summary>
        public Style Clone()
        {
            return DeserializeFromString(SerializeToString());
        }

        /// <summary>
        /// Two styles are equal when their XML text matches, which depends on entry order, the
        /// stored spelling of names and the value strings; entries with null values do not count.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Style) && ((obj as Style).SerializeToString().Equals(SerializeToString()));
        }

        /// <summary>
        /// Replaced rather than changed in place by the Move methods, so a reference taken from
        /// Items before a move keeps the old order.
        /// </summary>
        Dictionary<string, object> _items = null;

        public Dictionary<string, object> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Moves the named entry to the front by re-adding every key in the reordered list, relying
        /// on enumeration following insertion order so that WriteXml emits the new order. The
        /// search in the key list is case-sensitive, unlike the dictionary: an absent name, or one
        /// that differs only in case, gives -1 and nothing changes, and index 0 is already first.
        /// </summary>
        public void MoveStyleElementTop(string styleElementName)
        {
            List<string> keys = _items.Keys.ToList<string>();

            int index = keys.IndexOf(styleElementName);
            if (index > 0)
            {
                keys.RemoveAt(index);
                keys.Insert(0, styleElementName);

                Dictionary<string, object> newDict = _items;
                _items = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (string key in keys)
                {
                    _items.Add(key, newDict[key]);
                }
            }
        }

        /// <summary>
        /// Swaps the entry with its predecessor: for keys [a,b,c] and "c", index 2 is removed and
        /// reinserted at 1, giving [a,c,b].
        /// </summary>
        public void MoveStyleElementUp(string styleElementName)
        {
            List<string> keys = _items.Keys.ToList<string>();

            int index = keys.IndexOf(styleElementName);
            if (index > 0)
            {
                keys.RemoveAt(index);
                keys.Insert(index - 1, styleElementName);

                Dictionary<string, object> newDict = _items;
                _items = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (string key in keys)
                {
                    _items.Add(key, newDict[key]);
                }
            }
        }

        /// <summary>
        /// The bound index &lt; Count - 1 leaves the last entry and absent names alone; for [a,b,c]
        /// and "a", reinserting at 1 gives [b,a,c].
        /// </summary>
        public void MoveStyleElementDown(string styleElementName)
        {
            List<string> keys = _items.Keys.ToList<string>();

            int index = keys.IndexOf(styleElementName);
            if (index >= 0 && index < keys.Count - 1)
            {
                keys.RemoveAt(index);
                keys.Insert(index + 1, styleElementName);

                Dictionary<string, object> newDict = _items;
                _items = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (string key in keys)
                {
                    _items.Add(key, newDict[key]);
                }
            }
        }

        public void MoveStyleElementBottom(string styleElementName)
        {
            List<string> keys = _items.Keys.ToList<string>();

            int index = keys.IndexOf(styleElementName);
            if (index >= 0 && index < keys.Count - 1)
            {
                keys.RemoveAt(index);
                // After RemoveAt the list is one shorter, so inserting at Count appends: [a,b,c]
                // with "a" becomes [b,c,a].
                keys.Insert(keys.Count, styleElementName);

                Dictionary<string, object> newDict = _items;
                _items = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (string key in keys)
                {
                    _items.Add(key, newDict[key]);
                }
            }
        }

        /// <summary>
        /// Values that do not implement IContainsMedium are skipped; the first match returns true.
        /// </summary>
        public bool ContainsMedium(MediumType mediumType, string mediumName)
        {
            foreach (object item in _items.Values)
            {
                if ((item is IContainsMedium) && (item as IContainsMedium).ContainsMedium(mediumType, mediumName))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Every medium-aware value is asked to rename, and the other values are left alone.
        /// </summary>
        public void RenameMedium(MediumType mediumType, string oldMediumName, string newMediumName)
        {
            foreach (object item in _items.Values)
            {
                if ((item is IContainsMedium))
                    (item as IContainsMedium).RenameMedium(mediumType, oldMediumName, newMediumName);
            }
        }

        public void DeleteMedium(MediumType mediumType, string mediumName)
        {
            foreach (object item in _items.Values)
            {
                if ((item is IContainsMedium))
                    (item as IContainsMedium).DeleteMedium(mediumType, mediumName);
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        #region static methods

        /// <summary>
        /// Builds a value of the given type from its XML text, and a null type gives null. With
        /// empty text, bool gives true, int gives 0, double gives 0.0 and any other primitive gives
        /// null; an enum gives the name at index 0 of Enum.GetNames; other types get whatever their
        /// TypeConverter returns for "" (Thickness gives zero on every side). Non-empty text goes
        /// through the converter, and any exception there becomes null, so an invalid Thickness
        /// such as "1,2" turns into a null entry.
        /// </summary>
        public static object CreateStyleObject(Type type, string value)
        {
            object result = null;

            if (type != null)
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (type.IsPrimitive)
                    {
                        if (type == typeof(bool))
                            result = true;
                        else if (type == typeof(int))
                            result = 0;
                        else if (type == typeof(double))
                            result = 0.0d;
                    }
                    else if (type.IsEnum)
                    {
                        string[] enumValues = Enum.GetNames(type);
                        result = Enum.Parse(type, enumValues[0]);
                    }
                    else
                    {
                        result = TypeDescriptor.GetConverter(type).ConvertFromString("");
                    }
                }
                else
                {
                    try
                    {
                        result = TypeDescriptor.GetConverter(type).ConvertFromString(value);
                    }
                    catch
                    {
                        result = null;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Case-insensitive lookup that returns null instead of throwing when the name cannot be
        /// resolved.
        /// </summary>
        public static Type GetType(string typeName)
        {
            return Type.GetType(typeName, false, true);
        }

        /// <summary>
        /// Listed names map into System and all others into this namespace. "Int32" gives
        /// "System.Int32" and "Thickness" gives "PritaNor.Blaise.Layout.Types.Thickness". Null or
        /// empty gives "".
        /// </summary>
        public static string GetFullTypeName(string typeName)
        {
            // Matching is case-sensitive, so "int32" goes to the layout namespace.
            string[] predefinedTypes = new string[] {   "Boolean",
                                                        "Byte",
                                                        "Char",
                                                        "Double",
                                                        "Int16",
                                                        "Int32",
                                                        "Int64",
                                                        "SByte",
                                                        "Single",
                                                        "String",
                                                        "UInt16",
                                                        "UInt32",
                                                        "UInt64"
            };

            if (!string.IsNullOrEmpty(typeName))
            {
                if (predefinedTypes.Contains(typeName))
                {
                    return "System." + typeName;
                }
                else
                {
                    return "PritaNor.Blaise.Layout.Types." + typeName;
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The inverse of GetFullTypeName for names written by WriteXml. Names outside the two
        /// namespaces give "", and the three concrete brush types all become "Brush", so the Type
        /// attribute does not record the exact brush class. A null name throws from StartsWith.
        /// </summary>
        public static string GetShortTypeName(string typeName)
        {
            string result = "";

            if (typeName.StartsWith("PritaNor.Blaise.Layout.Types."))
            {
                result = typeName.Substring("PritaNor.Blaise.Layout.Types.".Length);
            }
            else if (typeName.StartsWith("System."))
            {
                result = typeName.Substring("System.".Length);
            }
            else
            {
                result = ""; // not supported
            }

            if ((result == "SolidColorBrush") || (result == "ImageBrush") || (result == "LinearGradientBrush"))
                result = "Brush";

            return result;
        }

        /// <summary>
        /// read
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Only a reader positioned on a Style element is read; anything else adds nothing.
            // ReadToDescendant finds StyleElement at any depth, so the inner Style element that
            // WriteXml writes inside the serializer's own root is passed over.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Style")
            {
                if (reader.ReadToDescendant("StyleElement"))
                {

                    while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "StyleElement")
                    {
                        string styleElementName = reader["Name"];
                        string styleElementType = reader["Type"];
                        string styleElementValue = reader["Value"];

                        // The full name carries no assembly, so Type.GetType resolves it only from
                        // the calling assembly or the core library. An unresolved or missing type
                        // leaves a null value in the entry.
                        object styleObject = Style.CreateStyleObject(Type.GetType(GetFullTypeName(styleElementType), false, true), styleElementValue);

                        // Add throws when the name is already present, ignoring case, so a
                        // document with duplicate names fails to load.
                        _items.Add(styleElementName, styleObject);

                        // Moves past the current element so the loop sees the next sibling; the
                        // loop stops at the first node that is not a StyleElement element.
                        reader.Read();
                    }
                }

                reader.Read();
            }
        }

        /// <summary>
        /// write 
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Writes its own Style element, which nests inside the root element that XmlSerializer
            // writes for this type; ReadXml looks for StyleElement below it.
            writer.WriteStartElement("Style");

            XmlSerializer serializer = new XmlSerializer(typeof(StyleElement));

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // The empty prefix mapping keeps the serializer from adding xsi and xsd namespace
            // declarations to each StyleElement.
            ns.Add("", "");

            foreach (KeyValuePair<string, object> styleElement in _items)
            {
                // Null entries are skipped, so they are lost on any write-and-read round trip.
                if (styleElement.Value != null)
                {
                    StyleElement sE = new StyleElement();

                    sE.Name = styleElement.Key;
                    Type styleType = styleElement.Value.GetType();
                    // The runtime type's full name is shortened, for example from
                    // PritaNor.Blaise.Layout.Types.Thickness to "Thickness" and from System.Int32
                    // to "Int32".
                    sE.Type = Style.GetShortTypeName(styleType.ToString());
                    sE.Value = GetValueString(styleElement.Value, styleType);

                    serializer.Serialize(writer, sE, ns);
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// A null value gives null. Color and the two listed brush types pass false for their
        /// useFriendlyName parameter, and every other value uses ToString.
        /// </summary>
        public static string GetValueString(object value, Type elementType = null)
        {
            if (value == null)
                return null;

            if (elementType == null)
                elementType = value.GetType();

            if (elementType == typeof(Color))
                return ((Color)value).ToString(false);

            if (elementType == typeof(SolidColorBrush))
                return (value as SolidColorBrush).ToString(false);

            if (elementType == typeof(LinearGradientBrush))
                return (value as LinearGradientBrush).ToString(false);

            return value.ToString();
        }

        /// <summary>
        /// Produces indented XML without a declaration; this text is what Clone reparses and Equals
        /// compares.
        /// </summary>
        public string SerializeToString()
        {
            XmlSerializer xs = new XmlSerializer(typeof(Style));

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UnicodeEncoding(false, false);
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;

            using (StringWriter textWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    WriteXml(xmlWriter);
                }

                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Reads text from SerializeToString back into a new Style through XmlSerializer, which
        /// calls ReadXml; malformed XML throws.
        /// </summary>
        public static Style DeserializeFromString(string s)
        {
            Style result = null;
            XmlSerializer xs = new XmlSerializer(typeof(Style));

            using (StringReader textReader = new StringReader(s))
            {
                using (XmlReader xmlReader = XmlReader.Create(textReader))
                {
                    result = (Style)xs.Deserialize(xmlReader);
                }
            }

            return result;
        }
        #endregion

    }
}
