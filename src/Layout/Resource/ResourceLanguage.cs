using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Resource
{
    [Serializable]
    [XmlRoot("Language")]
    public class ResourceLanguage
    {
        private string _name;
        private string _description;
        private string _cultureId;

        /// <summary>
        /// XmlSerializer also uses this constructor, so a deserialized language starts Saved, with
        /// empty strings replaced by whatever the XML holds.
        /// </summary>
        public ResourceLanguage()
        {
            Name = "";
            Description = "";
            CultureId = "";
            Status = ResourceStatus.Saved;
        }

        /// <summary>
        /// The copy is marked NotSaved so it is treated as unsaved, separate from the source.
        /// </summary>
        public ResourceLanguage Clone()
        {
            return new ResourceLanguage()
            {
                Name = Name,
                Description = Description,
                CultureId = CultureId,
                Status = ResourceStatus.NotSaved
            };
        }

        /// <summary>
        /// Compares only the three strings with ordinal equality, so "en" and "EN" culture ids are
        /// different; Status and Tag are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ResourceLanguage)
            {
                ResourceLanguage that = obj as ResourceLanguage;
                return that.Name == Name && that.Description == Description && that.CultureId == CultureId;
            }
            return false;
        }

        /// <summary>
        /// Unlike Clone, the default language comes back marked Saved, with culture id "en".
        /// </summary>
        public static ResourceLanguage GenerateDefaultLanguage()
        {
            return new ResourceLanguage()
            {
                Name = "Default", Description = "Default Language", CultureId = "en",
                Status = ResourceStatus.Saved
            };            
        }

        /// <summary>
        /// Produces an indented Language element without xmlns attributes or an XML header,
        /// containing Name, Description and CultureId; Status and Tag are left out by XmlIgnore.
        /// </summary>
        public string SerializeToString()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ResourceLanguage));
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
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Expects a Language root element. Invalid text makes XmlSerializer throw
        /// InvalidOperationException.
        /// </summary>
        public static ResourceLanguage DeserializeFromString(string s)
        {
            ResourceLanguage rl = null;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ResourceLanguage));
            using (StringReader stringReader = new StringReader(s))
            {
                using (XmlReader xmlReader = XmlReader.Create(stringReader))
                {
                    rl = (ResourceLanguage)xmlSerializer.Deserialize(xmlReader);
                }
            }
            return rl;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string CultureId
        {
            get {return _cultureId;}
            set { _cultureId = value; }
        }

        /// <summary>
        /// Not written to XML, so after a text round trip it comes from the constructor as Saved.
        /// </summary>
        [XmlIgnore]
        public ResourceStatus Status { get; set; }

        [XmlIgnore]
        public object Tag { get; set; }
    }

    [Serializable]
    public class ClipboardResourceLanguage
    {
        private string _name;
        private string _description;
        private string _cultureId;

        public ClipboardResourceLanguage(ResourceLanguage resourceLanguage)
        {
            _name = resourceLanguage.Name;
            _description = resourceLanguage.Description;
            _cultureId = resourceLanguage.CultureId;
        }

        /// <summary>
        /// The rebuilt language is a new object marked NotSaved.
        /// </summary>
        public ResourceLanguage GetResourceLanguage()
        {
            ResourceLanguage resourceLanguage = new ResourceLanguage();
            resourceLanguage.Name = _name;
            resourceLanguage.Description = _description;
            resourceLanguage.CultureId = _cultureId;
            resourceLanguage.Status = ResourceStatus.NotSaved;
            return resourceLanguage;
        }
    }
}
