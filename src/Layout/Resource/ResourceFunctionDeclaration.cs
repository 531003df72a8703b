/*
 * Models a function signature resource, made up of a name, a description, an ordered list of
 * argument types and a return type. It can be cloned, compared field by field and turned into XML
 * text and back. A clipboard class keeps the same data with the types held as enum names and
 * rebuilds a declaration by parsing them. Status and Tag are excluded from XML, so text that is
 * read back gets its Status from the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.Controls.Functions;

namespace PritaNor.Blaise.Layout.Resource
{
    [Serializable]
    [XmlRoot("FunctionDeclaration")]
    public class ResourceFunctionDeclaration : IFunctionDeclaration
    {
        /// <summary>
        /// XmlSerializer runs this constructor as well, so a deserialized declaration starts out
        /// Saved, with empty strings, no arguments and a Text return type until the XML fills it
        /// in.
        /// </summary>
        public ResourceFunctionDeclaration()
        {
            Name = string.Empty;
            Description = string.Empty;
            _argumentTypes = new List<DataType>();
            ReturnType = DataType.Text;
            Status = ResourceStatus.Saved;
        }

        public string Name { get; set; }
        public string Description { get; set; }

        private List<DataType> _argumentTypes;
        /// <summary>
        /// Has no setter. XmlSerializer fills a get-only list by adding to the existing instance,
        /// so the list has to be created in the constructor.
        /// </summary>
        public List<DataType> ArgumentTypes { get { return _argumentTypes; } }

        public DataType ReturnType { get; set; }
        /// <summary>
        /// Read-only, so XmlSerializer does not write it; it gives the return type as its enum
        /// name.
        /// </summary>
        public string ReturnTypeName { get { return ReturnType.ToString(); } }

        [XmlIgnore]
        public ResourceStatus Status { get; set; }

        [XmlIgnore]
        public object Tag { get; set; }

        /// <summary>
        /// The clone gets its own argument list filled by AddRange, so changing one list leaves the
        /// other unchanged, and the clone is marked NotSaved.
        /// </summary>
        public ResourceFunctionDeclaration Clone()
        {
            ResourceFunctionDeclaration retVal = new ResourceFunctionDeclaration() 
            { 
                Name = Name, 
                Description = Description, 
                ReturnType = ReturnType, 
                Status = ResourceStatus.NotSaved
            };
            retVal.ArgumentTypes.AddRange(ArgumentTypes);
            return retVal;
        }

        /// <summary>
        /// Two declarations are equal when name, description, return type and argument types match
        /// position by position, so the same types in a different order are unequal; Status and Tag
        /// are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj is ResourceFunctionDeclaration)
            {
                ResourceFunctionDeclaration that = obj as ResourceFunctionDeclaration;
                bool retVal = that.Name == Name && that.Description == Description && that.ReturnType == ReturnType && that.ArgumentTypes.Count == ArgumentTypes.Count;
                // Using retVal as a loop condition stops at the first mismatch and skips the loop
                // entirely when the counts already differ.
                for(int i = 0; retVal && i < ArgumentTypes.Count; i++)
                {
                    retVal = that.ArgumentTypes[i] == ArgumentTypes[i];
                }
                return retVal;
            }
            return false;
        }

        /// <summary>
        /// The empty namespace mapping keeps xmlns attributes off the root, and OmitXmlDeclaration
        /// drops the XML header, so the result is an indented FunctionDeclaration element carrying
        /// only the serialized properties.
        /// </summary>
        public string SerializeToString()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ResourceFunctionDeclaration));          
            XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
            xmlSerializerNamespaces.Add("", "");
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Encoding = new UnicodeEncoding(false, false);
            xmlWriterSettings.Indent = true;
            xmlWriterSettings.OmitXmlDeclaration = true;
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
                {
                    xmlSerializer.Serialize(xmlWriter, this, xmlSerializerNamespaces);
                }
                // Read only after the XmlWriter's using block has closed it, which makes sure all
                // output has been flushed into the StringWriter.
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Expects a FunctionDeclaration root element as set by XmlRoot. Malformed or mismatched
        /// text makes XmlSerializer throw InvalidOperationException.
        /// </summary>
        public static ResourceFunctionDeclaration DeserializeFromString(string s)
        {
            ResourceFunctionDeclaration rfd = null;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ResourceFunctionDeclaration));
            using (StringReader stringReader = new StringReader(s))
            {
                using (XmlReader xmlReader = XmlReader.Create(stringReader))
                {
                    rfd = (ResourceFunctionDeclaration)xmlSerializer.Deserialize(xmlReader);
                }
            }
            return rfd;
        }
    }

    [Serializable]
    public class ClipboardResourceFunctionDeclaration
    {
        private string _name;
        private string _description;
        /// <summary>
        /// Holds argument types as enum names in their original order.
        /// </summary>
        private List<string> _argumentTypes;
        private string _returnType;

        public ClipboardResourceFunctionDeclaration(ResourceFunctionDeclaration resourceFunctionDeclaration)
        {
            _name = resourceFunctionDeclaration.Name;
            _description = resourceFunctionDeclaration.Description;

            _argumentTypes = new List<string>();
            foreach(DataType dataType in resourceFunctionDeclaration.ArgumentTypes)
            {
                _argumentTypes.Add(dataType.ToString());
            }

            _returnType = resourceFunctionDeclaration.ReturnType.ToString();
        }

        /// <summary>
        /// Enum.Parse throws ArgumentException for any stored name that is not a DataType member.
        /// The result is marked NotSaved.
        /// </summary>
        public ResourceFunctionDeclaration GetResourceFunctionDeclaration()
        {
            ResourceFunctionDeclaration resourceFunctionDeclaration = new ResourceFunctionDeclaration();
            resourceFunctionDeclaration.Name = _name;
            resourceFunctionDeclaration.Description = _description;
            
            foreach(string s in _argumentTypes)
            {
                resourceFunctionDeclaration.ArgumentTypes.Add((DataType)Enum.Parse(typeof(DataType), s));
            }
            
            resourceFunctionDeclaration.ReturnType = (DataType)Enum.Parse(typeof(DataType), _returnType);
            
            resourceFunctionDeclaration.Status = ResourceStatus.NotSaved;
            return resourceFunctionDeclaration;
        }
    }

    public class ResourceFunctionDeclarationCollection : List<ResourceFunctionDeclaration>
    {
        public ResourceFunctionDeclarationCollection()
            : base()
        {

        }
    }
}
