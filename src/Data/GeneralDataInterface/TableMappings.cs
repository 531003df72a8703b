namespace PritaNor.Blaise.Data.GeneralDataInterface
{
    #region

    using System;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    #endregion

	/// <summary>
	/// The table mappings.
	/// </summary>
	[Serializable]
	[XmlRoot]
	public class TableMappings : ObservableCollection<TableMapping>, IXmlSerializable
	{
		#region Constants

		/// <summary>
		/// The root element name.
		/// </summary>
		private const string RootElementName = "TableMappings";

		/// <summary>
		/// The item element name.
		/// </summary>
		private const string ItemElementName = "TableMapping";

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TableMappings"/> class.
		/// </summary>
		public TableMappings()
		{
			// Subscribing to its own event means every item added later, including items added by
			// ReadXml, has its PropertyChanged hooked.
			CollectionChanged += ContentCollectionChanged;
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// The content collection changed.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		public void ContentCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only Add, Remove and Replace change subscriptions. Every other action, including the Reset
			// raised by TableMappingPropertyChanged, falls to default and leaves them as they are.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (TableMapping mapping in e.NewItems)
					{
                        mapping.PropertyChanged += TableMappingPropertyChanged;
					}
					break;
					
					case NotifyCollectionChangedAction.Remove:
					foreach (TableMapping mapping in e.OldItems)
					{
						mapping.PropertyChanged -= TableMappingPropertyChanged;
					}
					break;

				case NotifyCollectionChangedAction.Replace:
					foreach (TableMapping mapping in e.OldItems)
					{
						mapping.PropertyChanged -= TableMappingPropertyChanged;
					}
					foreach (TableMapping mapping in e.NewItems)
					{
						mapping.PropertyChanged += TableMappingPropertyChanged;
					}
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// The resource property of one of the Tablemappings changed.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		public void TableMappingPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// An edit to any item's Table or Name reaches collection listeners as a Reset, so they
			// must reread the whole list.
			var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
			this.OnCollectionChanged(args);
		}

		/// <summary>
		/// The get schema.
		/// </summary>
		/// <returns>
		/// The <see cref="XmlSchema"/>.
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
			// IsEmptyElement has to be captured before Read() moves to the next node. An empty
			// root leaves the collection unchanged.
			bool wasEmpty = reader.IsEmptyElement;
			reader.Read();
			if (wasEmpty)
			{
				return;
			}

			while (reader.NodeType != XmlNodeType.EndElement)
			{
				var mapping = new TableMapping();

				mapping.ReadXml(reader);
				// Items are appended to whatever the collection already holds, because it is not
				// cleared first.
				this.Add(mapping);
				// This skips whitespace and comments, so the loop test sees either the next
				// TableMapping or the closing element.
				reader.MoveToContent();
			}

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
			writer.WriteStartElement(RootElementName);

			foreach (TableMapping mapping in this)
			{
				mapping.WriteXml(writer);
			}

			writer.WriteEndElement();
		}

		#endregion
	}
}
