namespace PritaNor.Blaise.Data.GeneralDataInterface
{
	using System;
	using System.Xml;


	/// <summary>
	/// The General Data Interface interface.
	/// </summary>
	public interface IGeneralDataInterface
	{
		#region Public Events

		/// <summary>
		/// The event raised when the dataInterface object changes
		/// </summary>
		event EventHandler OnChanged;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a value indicating whether the Data Interface object has been changed
		/// </summary>
		bool Changed { get; }

		/// <summary>
		/// Gets the Version number
		/// </summary>
		string Version { get;  }

        /// <summary>
		/// Gets or sets the connection information object, an <see cref="IConnectionInfo"/> object
		/// </summary>
		ConnectionInfo ConnectionInfo { get; set; }

		/// <summary>
		/// Gets or sets the fully qualified filename for this data interface. When set from the UI it wont typically 
        /// be updated in the interface class until one of the Save methods is called
		/// </summary>
		string FileName { get; set; }

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Clears the information
		/// </summary>
		void Clear();

		/// <summary>
		/// Read from Xml.
		/// </summary>
		/// <param name="reader">
		/// the reader.
		/// </param>
		void ReadXml(XmlReader reader);

		/// <summary>
		/// Write Xml.
		/// </summary>
		/// <param name="writer">
		/// The writer.
		/// </param>
		void WriteXml(XmlWriter writer);

		#endregion
	}
}
