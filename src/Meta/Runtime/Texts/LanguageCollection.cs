/*
 * Holds the languages of a datamodel as Language items, each keyed by its Name. They are built
 * either by copying an older model's languages through Add(Model.ILanguageCollection) or by
 * reading Language elements from XML. Language writes and reads its three values as attributes of
 * a single element. LanguageCollection uses GetLanguageAhead as its GetNextItem probe, so the base
 * collection can tell where the Language elements end.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Shared.Collections;

    internal class Language : SerializableObject, IIdentifiableObject, ILanguage
    {
        private string _name;
        private string _description;
        private bool _isActive;

        #region xmlStrings
        private const string xmlLanguage = "Language";
        private const string xmlName = "Name";
        private const string xmlDescription = "Description";
        private const string xmlIsActive = "IsActive";
        #endregion

        /// <summary>
        /// A fresh language has an empty Name and Description and is active; Add produces exactly
        /// this when the old collection is empty.
        /// </summary>
        internal Language()
        {
            _name = string.Empty;
            _description = string.Empty;
            _isActive = true;
        }

        #region Init

        /// <summary>
        /// Copies the three values from the older model's language; Name becomes the Key, so it
        /// decides the item's identity in the collection.
        /// </summary>
        internal void Init(Model.ILanguage oldLanguage)
        {
            Name = oldLanguage.Name;
            Description = oldLanguage.Description;
            IsActive = oldLanguage.IsActive;
        }

        #endregion

        protected override string XmlStartElementName => xmlLanguage;

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlName, Name);
            writer.WriteAttributeString(xmlDescription, Description);
            writer.WriteAttributeString(xmlIsActive, XmlConvert.ToString(IsActive));
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // GetAttribute returns null for a missing attribute, so Name and Description may be
            // null after reading. IsActive must hold an XML boolean such as "true" or "0", or
            // XmlConvert throws.
            Name = reader.GetAttribute(xmlName);
            Description = reader.GetAttribute(xmlDescription);
            IsActive = XmlConvert.ToBoolean(reader.GetAttribute(xmlIsActive));
        }

        internal static Language GetLanguageAhead(XmlReader reader)
        {
            // Returns a blank Language only when the reader is on a Language start element; null
            // tells the caller that no further item follows.
            return reader.IsStartElement(xmlLanguage) ? new Language() : null;
        }


        #region ILanguage

        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            internal set { _description = value; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            internal set { _isActive = value; }
        }

        #endregion

        #region IIdentifiableObject
        public string Key => Name;

        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    internal class LanguageCollection : IdentifiableSerializableObjectCollection<Language, ILanguage>, ILanguageCollection
    {
        internal LanguageCollection()
            : base(new IdentifiableCollection<Language>(new List<Language>(), true))
        {
        }


        internal void Add(Model.ILanguageCollection oldLanguages)
        {
            // An old collection with no languages still yields one default Language, so the result
            // is never empty: 0 old languages give a count of 1, and 3 give 3.
            if (oldLanguages.Count == 0)
            {
                Add(new Language());
                return;
            }
            foreach (Model.ILanguage oldLanguage in oldLanguages)
            {
                Language language = new Language();
                language.Init(oldLanguage);
                Add(language);
            }
        }

        #region XmlSerialization

        protected override Language GetNextItem(XmlReader reader)
        {
            return Language.GetLanguageAhead(reader);
        }

        protected override string XmlStartElementName => "LanguageCollection";

        #endregion

        #region ILanguageCollection

        int ILanguageCollection.Count => Count;

        ILanguage ILanguageCollection.this[int index] => this[index];

        #endregion
    }
}
