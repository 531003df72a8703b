namespace PritaNor.Blaise.Data.GeneralDataInterface
{
	#region

	using System.Xml;

	using PritaNor.Blaise.Data.DAL;
    using PritaNor.Blaise.Data.Factory;

	#endregion

	/// <summary>
	/// The Connection Information interface.
	/// Supports ConnectionInfo object objects
	/// </summary>
	public interface IConnectionInfo
	{
        /// <summary>
        /// Gets and sets Datasource enum
        /// </summary>
        DataSourceTypeEnum DataSource { get; set; }

        /// <summary>
        /// Only a getter is declared, unlike DataSource. Code holding an IConnectionInfo can read
        /// the provider factory but cannot replace it through this interface.
        /// </summary>
        DbProviderFactory DbProviderFactory { get; } 

		/// <summary>
		/// Gets or sets the connection string.
		/// </summary>
		/// <param name="password">
		/// The password to use.
		/// </param>
		/// <returns>
		/// </returns>
		string GetConnectionString(string password);

		/// <summary>
		/// The get database file name.
		/// </summary>
		/// <returns>
		/// The <see cref="string"/>.
		/// </returns>
		string GetDatabaseFileName();

		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		/// <param name="password">
		/// The password.
		/// </param>
		/// <returns>
		/// </returns>
		string GetPassword(string password);

		/// <summary>
		/// The get rooted connection string.
		/// </summary>
		/// <param name="password">
		/// The password.
		/// </param>
		/// <returns>
		/// The <see cref="string"/>.
		/// </returns>
		string GetRootedConnectionString(string password);

		/// <summary>
		/// The get rooted data file.
		/// </summary>
		/// <param name="password">
		/// The password.
		/// </param>
		/// <returns>
		/// The <see cref="string"/>.
		/// </returns>
		string GetRootedDataFile(string password);

		/// <summary>
		/// Gets a value indicating whether is file based.
		/// </summary>
		bool IsFileBased { get; }

		/// <summary>
		/// Gets a value indicating whether Is password protected.
		/// </summary>
		bool IsPasswordProtected { get; }

		/// <summary>
		/// Sets the connection string.
		/// </summary>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="password">
		/// The password.
		/// </param>
		void SetConnectionString(string value, string password);

		/// <summary>
		/// Sets the password.
		/// </summary>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="oldPassword">
		/// The old password.
		/// </param>
		void SetPassword(string value, string oldPassword);

        /// <summary>
        /// The get application role command.
        /// </summary>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string GetApplicationRoleCommand(string password);

        /// <summary>
        /// The password comes first and the command second, the reverse of SetConnectionString and
        /// SetPassword, which take the value first. Both parameters are strings, so swapped
        /// arguments compile without warning. Pass the same password that GetApplicationRoleCommand
        /// expects.
        /// </summary>
        void SetApplicationRoleCommand(string password, string applicationRoleCommand);

        /// <summary>
		/// The read xml.
		/// </summary>
		/// <param name="reader">
		/// The reader.
		/// </param>
		void ReadXml(XmlReader reader);

		/// <summary>
		/// The write xml.
		/// </summary>
		/// <param name="writer">
		/// The writer.
		/// </param>
		void WriteXml(XmlWriter writer);
	}
}
