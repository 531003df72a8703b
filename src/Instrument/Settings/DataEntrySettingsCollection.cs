/*
 * Keeps a named collection of data entry settings tied to one data model, and raises one Changed
 * event when the collection or any of its items changes. Items come in through AddItem, which sets
 * the item's owner and subscribes to its Changed event, so edits to an item reach NotifyChange.
 * Setting DataModel passes the new model to every item already held, and new items from Add get
 * the current model. ReadXml clears the collection, then rebuilds it from child DataEntrySettings
 * elements.
 */
using System;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Model;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace PritaNor.Blaise.Instrument.Settings
{
    public class DataEntrySettingsCollection : IdentifiableCollection<DataEntrySettings>, IXmlSerializable
    {
        /// <summary>
        /// Null when the parameterless constructor is used; Add hands it to each item it creates.
        /// </summary>
        private IDataModel _datamodel;

        internal const string xmlElementName = "DataEntrySettingsCollection";

        public DataEntrySettingsCollection()
            : this(null)
        { }

        public DataEntrySettingsCollection(IDataModel datamodel)
        {
            _datamodel = datamodel;
        }

        public IDataModel DataModel
        {
            get { return _datamodel; }
            set
            {
                _datamodel = value;
                foreach (DataEntrySettings dataEntrySettingsItem in this)
                {
                    dataEntrySettingsItem.DataModel = value;
                }
            }
        }

        public DataEntrySettings Add(DataEntryBehaviour behaviour, string name)
        {
            VerifyKey(name);

            DataEntrySettings settings = new DataEntrySettings(_datamodel, behaviour, name);
            AddItem(settings);

            NotifyChange();

            return settings;
        }

        public DataEntrySettings Add(DataEntryBehaviour behaviour)
        {
            string name = DataEntrySettings.GetDefaultName(behaviour);

            // When the default name is taken, a numbered name is used instead, such as the default
            // name followed by 2.
            if (this.IndexOf(name) >= 0)
                name = GetUniqueName(name);

            return this.Add(behaviour, name);
        }

        public void InitDefault()
        {
            // Fills only an empty collection, so even one existing item leaves the contents
            // unchanged.
            if (this.Count == 0)
            {
                this.Add(DataEntryBehaviour.StrictInterviewing);
                this.Add(DataEntryBehaviour.FreeInterviewing);
                this.Add(DataEntryBehaviour.CheckedEditing);
                // Without the explicit name, this second StrictInterviewing item would get a
                // numbered default name; UseCati is set on the item after it has been added.
                this.Add(DataEntryBehaviour.StrictInterviewing, "StrictCati").UseCati = true;
            }
        }
        

        public override void RemoveAt(int index)
        {
            // Comparing counts means Changed fires only when an item was actually removed.
            int oldCount = this.Count;
            base.RemoveAt(index);
            if (oldCount != this.Count)
            {
                this.NotifyChange();
            }
        }
        
        public override void Clear()
        {
            // Clearing an already empty collection raises no event.
            bool wasEmpty = this.Count == 0;
            base.Clear();
            if (!wasEmpty)
            {
                this.NotifyChange();
            }
        }


        private void AddItem(DataEntrySettings item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            item.Owner = this;
            item.Changed += new EventHandler<ChangeEventArgs>(item_Changed);
            base.Add(item);
        }

        private void item_Changed(object sender, ChangeEventArgs e)
        {
            this.NotifyChange();
        }

        private string GetUniqueName(string baseName)
        {
            // Numbering starts at 2. For example, with base name "X", if "X2" is taken, the loop
            // moves on and returns "X3".
            int colPostfix = 2;

            while (this.IndexOf(baseName + colPostfix.ToString()) >= 0)
                colPostfix++;

            return baseName + colPostfix.ToString();
        }
        
        public event EventHandler<ChangeEventArgs> Changed;

        private void NotifyChange()
        {
            if (Changed != null)
                Changed(this, new ChangeEventArgs());
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }
        
        protected internal void ReadXml(XmlReader reader, bool isOptional)
        {
            // This may raise Changed if items were held, but items read below go through AddItem,
            // which raises nothing. They are built without this collection's data model.
            this.Clear();

            if (reader.IsStartElement(xmlElementName))
            {
                // This must be read before ReadStartElement moves past the element, because an
                // empty element has no end tag to consume.
                bool isEmptyElement = reader.IsEmptyElement;

                reader.ReadStartElement();

                while (reader.IsStartElement("DataEntrySettings"))
                {
                    DataEntrySettings settings = new DataEntrySettings();
                    settings.ReadXml(reader);
                    this.AddItem(settings);
                }

                if (!isEmptyElement)
                {
                    reader.ReadEndElement();
                }
            }
            else if (!isOptional)
            {
                // The element is required but missing, so this call makes the reader throw instead
                // of returning silently.
                reader.ReadStartElement(xmlElementName);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // This uses the same element name that ReadXml checks for, so written output can be
            // read back.
            writer.WriteStartElement(xmlElementName);

            foreach (DataEntrySettings settings in this)
            {
                settings.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion IXmlSerializable Members
    }
}
