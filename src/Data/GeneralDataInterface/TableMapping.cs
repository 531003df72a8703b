namespace PritaNor.Blaise.Data.GeneralDataInterface
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;

    #endregion

    /// <summary>
    /// Pairs a default table with the custom name it should get. Table and Name can be set
    /// independently; only Validate checks them against each other and against the creator's
    /// defaults.
    /// </summary>
    [Serializable]
	/// <summary>
	/// The table mapping
	/// </summary>
	public class TableMapping : IXmlSerializable, INotifyPropertyChanged
	{
		#region Constants

		/// <summary>
		/// The item element name.
		/// </summary>
		private const string ItemElementName = "TableMapping";

		/// <summary>
		/// The key element name.
		/// </summary>
		private const string KeyElementName = "Table";

		/// <summary>
		/// The value element name.
		/// </summary>
		private const string ValueElementName = "Name";

		#endregion

		// ReSharper disable InconsistentNaming

		#region Fields

		/// <summary>
		/// The table.
		/// </summary>
		private string _table = string.Empty;

		/// <summary>
		/// The name.
		/// </summary>
		private string _name = string.Empty;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TableMapping"/> class.
		/// </summary>
		public TableMapping()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableMapping"/> class.
		/// </summary>
		/// <param name="table">
		/// The table.
		/// </param>
		/// <param name="name">
		/// The name.
		/// </param>
		public TableMapping(string table, string name)
		{
			// The fields are set directly, so constructing a mapping never raises PropertyChanged.
			this._table = table;
			this._name = name;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the table. This must represent a default table
		/// </summary>
		public string Table
		{
			get { return _table; }
			set
			{
				if (value != _table)
				{
					_table = value;
					// The event carries the element-name constant "Table" rather than the caller's
					// name. It matches the property name only because the two strings are equal,
					// so renaming either one changes what listeners receive.
					NotifyPropertyChanged(KeyElementName);
				}
			}
		}

		/// <summary>
		/// Gets or sets the custom name for the table. This cannot be a reserved table name
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				if (value != _name)
				{
					_name = value;
					NotifyPropertyChanged(ValueElementName);
				}
			}
		}

		#endregion
		#region Public Events

		/// <summary>
		/// The property changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Methods

        /// <summary>
        /// Validate this Tablemapping.
        /// </summary>
        /// <param name="dbObjectsCreator">
        /// The database objects creator.
        /// </param>
        /// <param name="messages">
        /// The messages.
        /// </param>
        /// <returns>
        /// The validate.
        /// </returns>
        public bool Validate(IDatabaseObjectsCreator dbObjectsCreator, List<ValidationMessage> messages)
        {
            bool result = true;
            try
            {
                var defaultTableMappings = dbObjectsCreator.GetDefaultTableMappings();

                // This is an exact, case-sensitive match, so "orders" does not find a default
                // table named "Orders".
                var defaultTable = defaultTableMappings.FirstOrDefault((i) => { return i.Table == _table; });

                if (defaultTable == null)
                {
                    messages.Add(new ValidationMessage(InvolvedItemType.Table, MessageType.Error,
                        string.Format("'{0}' is not a valid default table", _table)));
                    result = false;
                }
                else 
                {
                    // and the default table has been found

                    if (string.IsNullOrWhiteSpace(_name))
                    {
                        // Null and whitespace names are rejected here, before the pattern runs,
                        // because Regex.IsMatch throws on a null input.
                        messages.Add(new ValidationMessage(InvolvedItemType.Table, MessageType.Error,
                            string.Format("No custom name specified for mapping table '{0}'", _table)));
                        result = false;
                    }
                    else if (!Regex.IsMatch(_name, "^[\\p{L}_][\\p{L}\\p{N}@$#_]{0,127}$"))
                    {
                        // The name must start with a letter or underscore, followed by up to 127
                        // letters, digits, @, $, # or _, giving 1 to 128 characters in all.
                        // "_Tbl1" passes, while "1Tbl", "my-table" and a 129-character name fail.
                        messages.Add(new ValidationMessage(InvolvedItemType.Table, MessageType.Error,
                            string.Format("Invalid custom name '{0}' for mapping table '{1}'", _name, _table)));
                        result = false;
                    }
                 }
            }
            catch (Exception e)
            {
                // Any exception, including one from GetDefaultTableMappings, becomes a single
                // Unknown error message and a false result instead of propagating. The messages
                // list must still be non-null, or this Add throws.
                result = false;
                messages.Add(new ValidationMessage(InvolvedItemType.Unknown, MessageType.Error, e.Message));
            }

            return result;
        }

        /// <summary>
        /// The notify property changed.
        /// </summary>
        /// <param name="propertyName">
        /// The property name.
        /// </param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The get schema.
        /// </summary>
        /// <returns>
        /// </returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The read xml.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        public void ReadXml(XmlReader reader)
        {
            // A self-closing TableMapping element is consumed, and Table and Name keep their
            // current values.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement(ItemElementName);

            // The child elements must come as Table then Name, in that order and without a
            // namespace. Any other order makes the read throw.
            this.Table = reader.ReadElementContentAsString(KeyElementName, string.Empty);
            this.Name = reader.ReadElementContentAsString(ValueElementName, string.Empty);
            reader.ReadEndElement();
        }

        /// <summary>
        /// The write xml.
        /// </summary>
        /// <param name="writer">
        /// The writer.
        /// </param>
        public void WriteXml(XmlWriter writer)
        {
            // This writes its own TableMapping wrapper to match ReadStartElement in ReadXml, so
            // the caller must not write that wrapper as well.
            writer.WriteStartElement(ItemElementName);
            writer.WriteElementString(KeyElementName, this.Table);
            writer.WriteElementString(ValueElementName, this.Name);
            writer.WriteEndElement();
        }

        #endregion

    }
}
