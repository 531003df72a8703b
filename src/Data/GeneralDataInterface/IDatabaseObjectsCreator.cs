namespace PritaNor.Blaise.Data.GeneralDataInterface
{
	#region

	using System.Collections.Generic;

    #endregion

	/// <summary>
	/// The Database bbjects interface.
	/// supports DatabaseObjects objects
	/// </summary>
	public interface IDatabaseObjectsCreator
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets an Observable Collection of Table Name Mapping objects
		/// When being set, a new Collection is created with only objects from the
		/// TableMapping() that are valid.
		/// </summary>
		TableMappings TableMappings { get; set; }

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Attempts to create DatabaseObjectsobjects in the database
		/// </summary>
		/// <param name="connectionInfo">
		/// </param>
		/// <returns>
		/// </returns>
		bool CreateDatabaseObjects(ConnectionInfo connectionInfo);

		/// <summary>
		/// Attempts to drop DatabaseObjects objects from the database
		/// </summary>
		/// <param name="connectionInfo">
		/// </param>
		/// <returns>
		/// </returns>
		bool DropDatabaseObjects(ConnectionInfo connectionInfo);

		/// <summary>
		/// Attempts to ensure that the supplied DatabaseObjects object is valid and can be used to create objects in the database
		/// </summary>
		/// <param name="connectionInfo">
		/// </param>
		/// <param name="messages">
		/// A collection to populate with validation messages. Message are positive (informational),
		/// warning or error. An example where a message may be raised is if a length specified on a string (char & varchar) type is less that the maximum
		/// length that the field may contain, then an informational message may be returned.
		/// Warnings are raised when the validation fails with a non fatal error - for example, an invalid collation specified on a field.
		/// The object will still be used to create a database object, but with the default collation - the warning will indicate that the collation
		/// specified on the field was invalid.
		/// </param>
		/// <returns>
		/// A value indicating whether the supplied DatabaseObjects will create valid objects in the database, or not.
		/// </returns>
		bool Validate(ConnectionInfo connectionInfo, List<ValidationMessage> messages);

		/// <summary>
		/// The check database objects exist.
		/// </summary>
		/// <param name="connectionInfo">
		/// The connection info.
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
		bool CheckDatabaseObjectsExist(ConnectionInfo connectionInfo);

        /// <summary>
        /// The get the default table mappings.
        /// </summary>
        /// <returns>
        /// The default table mappings.
        /// </returns>
        TableMappings GetDefaultTableMappings();

        /// <summary>
        /// Whether the GDI supports table mappings
        /// </summary>
        bool SupportsTableMappings { get; }

		#endregion
	}
}
