/*
 * Describes media resources. A static helper maps each medium type to a display heading and to a
 * folder name. ResourceMedium is a case-insensitive dictionary of Medium values under a shared
 * name and type, and its four-argument Equals treats the keys as language names. Binary
 * serialization goes through GetObjectData and the matching constructor, which store Name and
 * MediumType next to the dictionary data. Id is not stored, so it is regenerated on load.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Layout.Resource
{
    public static class ResourceMedia
    {
        /// <summary>
        /// Returns a display heading for each medium type, or an empty string for any other value.
        /// </summary>
        public static string GetHeader(MediumType mediumType)
        {
            switch (mediumType)
            {
                case MediumType.Image:
                    return "Images";
                case MediumType.Audio:
                    return "Audio files";
                case MediumType.Video:
                    return "Video files";
                case MediumType.Document:
                    return "Documents";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Folder names differ from headings except for Image and Document; for example, Audio has
        /// the heading "Audio files" but the folder "Audio". Unmapped values give an empty string.
        /// </summary>
        public static string GetFolderName(MediumType mediumType)
        {
            switch (mediumType)
            {
                case MediumType.Image:
                    return "Images";
                case MediumType.Audio:
                    return "Audio";
                case MediumType.Video:
                    return "Video";
                case MediumType.Document:
                    return "Documents";
                default:
                    return "";
            }
        }        
    }

    [Serializable]
    public class ResourceMedium : SerializableDictionary<string, Medium>
    {
        private string _name;
        private Guid _id;
        private MediumType _mediumType;

        /// <summary>
        /// Keys compare with OrdinalIgnoreCase, so "EN" and "en" refer to the same entry. Each new
        /// instance gets a fresh Guid.
        /// </summary>
        public ResourceMedium() : base(StringComparer.OrdinalIgnoreCase)
        {
            _name = "";
            _id = Guid.NewGuid();
            _mediumType = MediumType.Image;
            Status = ResourceStatus.Saved;
        }

        /// <summary>
        /// Binary deserialization constructor. It reads the "Name" and "MediumType" entries that
        /// GetObjectData writes, so the key strings in the two methods have to match. Because Id is
        /// not serialized a new Guid is generated, and the result is marked NotSaved.
        /// </summary>
        public ResourceMedium(SerializationInfo info, StreamingContext ctxt)
            : base(StringComparer.OrdinalIgnoreCase, info, ctxt)
        {
            _name = (string)info.GetValue("Name", typeof(string));
            _id = Guid.NewGuid();
            _mediumType = (MediumType)info.GetValue("MediumType", typeof(MediumType));
            Status = ResourceStatus.NotSaved;

        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Add the inherited members
            base.GetObjectData(info, context);

            // Store a few more members:
            info.AddValue("Name", _name);
            // Id, Status and the tags are not stored.
            info.AddValue("MediumType", _mediumType);
        }

        /// <summary>
        /// The clone has its own new Id from the constructor and a case-insensitive dictionary,
        /// each value is passed through its own Clone, and the clone is marked NotSaved.
        /// </summary>
        public ResourceMedium Clone()
        {
            ResourceMedium retVal = new ResourceMedium();
            retVal.Name = Name;
            retVal.MediumType = MediumType;
            foreach (string key in Keys)
            {
                retVal.Add(key, this[key].Clone());
            }
            retVal.Status = ResourceStatus.NotSaved;
            return retVal;
        }

        /// <summary>
        /// Id, Status, Tag and ImageTag are ignored. Equal counts plus every key of the other
        /// medium being present here (case-insensitively) means the key sets match; each shared
        /// key's values must then be equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj is ResourceMedium)
            {
                ResourceMedium that = obj as ResourceMedium;
                bool retVal = that.Name == Name && that.MediumType == MediumType && that.Keys.Count == Keys.Count;
                if(retVal)
                {
                    foreach(string s in that.Keys)
                    {
                        if(!ContainsKey(s))
                        {
                            return false;
                        }
                        if(!that[s].Equals(this[s]))
                        {
                            return false;
                        }
                    }
                }
                return retVal;
            }
            return false;
        }

        /// <summary>
        /// Compares the entry under defaultLanguage1 in the first medium with the entry under
        /// defaultLanguage2 in the second, even when the two keys differ, for example medium1["en"]
        /// against medium2["nl"]. Every other key of the second medium must then exist in the first
        /// with an equal value.
        /// </summary>
        public static bool Equals(ResourceMedium resourceMedium1, ResourceMedium resourceMedium2, string defaultLanguage1, string defaultLanguage2)
        {
            bool retVal = resourceMedium2.Name == resourceMedium1.Name && resourceMedium2.MediumType == resourceMedium1.MediumType && resourceMedium2.Keys.Count == resourceMedium1.Keys.Count;
            if(retVal)
            {
                retVal = resourceMedium1[defaultLanguage1].Equals(resourceMedium2[defaultLanguage2]);
                if (retVal)
                {
                    foreach (string s in resourceMedium2.Keys)
                    {
                        if (s != defaultLanguage2)
                        {
                            if (!resourceMedium1.ContainsKey(s))
                            {
                                return false;
                            }
                            if (!resourceMedium2[s].Equals(resourceMedium1[s]))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return retVal;        
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Settable, so a caller can restore an identity that the constructors would otherwise
        /// regenerate.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public MediumType MediumType
        {
            get { return _mediumType; }
            set { _mediumType = value; }
        }

        [XmlIgnore]
        public ResourceStatus Status { get; set; }

        [XmlIgnore]
        public object Tag { get; set; }

        /// <summary>
        /// A second caller-owned slot next to Tag, excluded from XML and not compared or cloned.
        /// </summary>
        [XmlIgnore]
        public object ImageTag { get; set; }
    }
}
