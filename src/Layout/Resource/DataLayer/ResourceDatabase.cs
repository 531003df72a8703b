/*
 * Reads and writes the layout resource file, a SQLite database made of one table per resource
 * kind. A save calls BeginSaveTransaction, which drops and recreates the same set of tables on the
 * one connection, then the Save methods, each turning its objects into insert statements, and ends
 * with CommitSaveTransaction. A load begins with LoadVersionInfo, whose number the other Load
 * methods use to choose which tables and columns to query. Per-language content lives in the
 * shared tblContent table under each resource's Id text and is read back with a second query per
 * row. Every Load method except LoadVersionInfo and LoadLanguages catches errors and returns what
 * it read so far.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Resource.DataLayer
{
	/// <summary>
	/// .NET interface for working with the resource database
	/// </summary>
	public class ResourceDatabase : IDisposable
	{
		#region private constants
		/// <summary>
		/// Table name of the contents table
		/// </summary>
		internal const string contentTableName = "tblContent";
		/// <summary>
		/// Table name of the version info
		/// </summary>
		internal const string versionInfoTableName = "tblVersionInfo";
		/// <summary>
		/// Table name of the language table
		/// </summary>
		internal const string languageTableName = "tblLanguage";
		/// <summary>
		/// Table name of the text role table
		/// </summary>
		internal const string textRoleTableName = "tblTextRole";
		/// <summary>
		/// Table name of the type reference table
		/// </summary>
		internal const string typeReferenceTableName = "tblTypeReference";
		/// <summary>
		/// Table name of the field reference table
		/// </summary>
		internal const string fieldReferenceTableName = "tblFieldReference";
		/// <summary>
		/// Table name of the embedded font table
		/// </summary>
		internal const string embeddedFontTableName = "tblEmbeddedFont";
		/// <summary>
		/// Table name of the combined font table
		/// </summary>
		internal const string combinedFontTableName = "tblCombinedFont";
		/// <summary>
		/// Table name of the font definitions table
		/// </summary>
		internal const string fontDefinitionTableName = "tblFontDefinition";
		/// <summary>
		/// Table name of the style table
		/// </summary>
		internal const string styleTableName = "tblStyle";
		/// <summary>
		/// Table name of the style element table
		/// </summary>
		internal const string styleElementTableName = "tblStyleElement";
		/// <summary>
		/// Table name of the text table
		/// </summary>
		internal const string textTableName = "tblText";
		/// <summary>
		/// Table name of the control style table
		/// </summary>
		internal const string controlStyleTableName = "tblControlStyle";
		/// <summary>
		/// Table name of the resource set table
		/// </summary>
		internal const string resourceSetTableName = "tblResourceSet";
		/// <summary>
		/// Table name of the function declaration table
		/// </summary>
		internal const string functionDeclarationTableName = "tblFunctionDeclaration";

		/// <summary>
		/// Column name Id
		/// </summary>
		internal const string columnId = "Id";
		/// <summary>
		/// Column name Name
		/// </summary>
		internal const string columnName = "Name";
		/// <summary>
		/// Column name Description
		/// </summary>
		internal const string columnDescription = "Description";
		/// <summary>
		/// Column name Image
		/// </summary>
		internal const string columnImage = "Image";
		/// <summary>
		/// Column name VersionNumber
		/// </summary>
		internal const string columnVersionNumber = "VersionNumber";
		/// <summary>
		/// Column name Reference Count
		/// </summary>
		internal const string columnReferenceCount = "ReferenceCount";
		/// <summary>
		/// Column name Resource Set Name
		/// </summary>
		internal const string columnResourceSetName = "ResourceSetName";
		/// <summary>
		/// Column name Master Page Name
		/// </summary>
		internal const string columnMasterPageName = "MasterPageName";
		/// <summary>
		/// Column name Type
		/// </summary>
		internal const string columnType = "Type";
		/// <summary>
		/// Column name Culture Id
		/// </summary>
		internal const string columnCultureId = "CultureId";
		/// <summary>
		/// Column name IsDefault (for the default language)
		/// </summary>
		internal const string columnIsDefault = "IsDefault";
		/// <summary>
		/// Column name IsApplicable
		/// </summary>
		internal const string columnIsApplicable = "IsApplicable";
		/// <summary>
		/// Column name IsReference
		/// </summary>
		internal const string columnIsReference = "IsReference";
		/// <summary>
		/// Column name Text Role Type
		/// </summary>
		internal const string columnTextRoleType = "TextRoleType";
		/// <summary>
		/// Column name Data Type
		/// </summary>
		internal const string columnDataType = "DataType";
		/// <summary>
		/// Column name Field Type
		/// </summary>
		internal const string columnFieldType = "FieldType";
		/// <summary>
		/// Column name FontType
		/// </summary>
		internal const string columnFontType = "FontType";
		/// <summary>
		/// Column name TextType
		/// </summary>
		internal const string columnTextType = "TextType";
		/// <summary>
		/// Column name Index
		/// </summary>
		internal const string columnIndex = "Index";
		/// <summary>
		/// Column name Number Of Page Items
		/// </summary>
		internal const string columnNumberOfPageItems = "NumberOfPageItems";
		/// <summary>
		/// Column name Design Width
		/// </summary>
		internal const string columnDesignWidth = "DesignWidth";
		/// <summary>
		/// Column name Design Height
		/// </summary>
		internal const string columnDesignHeight = "DesignHeight";
		/// <summary>
		/// Column name Resize Mode
		/// </summary>
		internal const string columnResizeMode = "ResizeMode";
		/// <summary>
		/// Column name Condition
		/// </summary>
		internal const string columnCondition = "Condition";
		/// <summary>
		/// Column name Intro Page
		/// </summary>
		internal const string columnIntroPage = "IntroPage";
		/// <summary>
		/// Column name Receipt Page
		/// </summary>
		internal const string columnReceiptPage = "ReceiptPage";
		/// <summary>
		/// Column name Style
		/// </summary>
		internal const string columnStyle = "Style";
		/// <summary>
		/// Column name Required Style
		/// </summary>
		internal const string columnRequiredStyle = "RequiredStyle";
		/// <summary>
		/// Column name Abort Page
		/// </summary>
		internal const string columnAbortPage = "AbortPage";

		internal const string columnStringFieldPane = "StringFieldPane";
		internal const string columnIntegerFieldPane = "IntegerFieldPane";
		internal const string columnRealFieldPane = "RealFieldPane";
		internal const string columnDateFieldPane = "DateFieldPane";
		internal const string columnTimeFieldPane = "TimeFieldPane";
		internal const string columnEnumerationFieldPane = "EnumerationFieldPane";
		internal const string columnSetFieldPane = "SetFieldPane";
		internal const string columnClassificationFieldPane = "ClassificationFieldPane";
		internal const string columnOpenFieldPane = "OpenFieldPane";

		internal const string columnStringInputControl = "StringInputControl";
		internal const string columnIntegerInputControl = "IntegerInputControl";
		internal const string columnRealInputControl = "RealInputControl";
		internal const string columnDateInputControl = "DateInputControl";
		internal const string columnTimeInputControl = "TimeInputControl";
		internal const string columnEnumerationInputControl = "EnumerationInputControl";
		internal const string columnSetInputControl = "SetInputControl";
		internal const string columnClassificationInputControl = "ClassificationInputControl";
		internal const string columnOpenInputControl = "OpenInputControl";

		internal const string columnIsFallBack = "IsFallBack";
		/// <summary>
		/// LanguageId is the second key column of tblContent; together with Id it picks the one
		/// content row a resource has for one language.
		/// </summary>
		internal const string columnLanguageId = "LanguageId";

		internal const string columnMimeType = "MimeType";

		/// <summary>
		/// Data is the tblContent blob that every resource with per-language content writes to;
		/// whether it is read back as UTF-8 text or as raw bytes depends on the Load method.
		/// </summary>
		internal const string columnData = "Data";

		internal const string columnSupportedDataTypes = "SuppportedDataTypes";
		internal const string columnFallBackDataTypes = "FallBackDataTypes";

		internal const string columnDialogType = "DialogType";

		/// <summary>
		/// ControlStyle names the blob column of tblControlStyle, written from a string and read
		/// back by decoding UTF-8.
		/// </summary>
		internal const string columnControlStyle = "ControlStyle";

		/// <summary>
		/// FontDefinition is the tblCombinedFont column that receives the dictionary key, while
		/// Name receives the value.
		/// </summary>
		internal const string columnFontDefinition = "FontDefinition";

		/// <summary>
		/// ReturnType holds a function declaration's DataType member name, parsed back ignoring
		/// case.
		/// </summary>
		internal const string columnReturnType = "ReturnType";

		/// <summary>
		/// ArgumentTypes holds a function declaration's argument DataType names, joined with commas
		/// into one string.
		/// </summary>
		internal const string columnArgumentTypes = "ArgumentTypes";

		#endregion

		#region Connection
		/// <summary>
		/// internal used Connection instance
		/// </summary>
		private ConnectionBase _connection = null;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fileName">The name of the file to work with</param>
		/// <param name="syncWithFileSystem">Passed on to the SQLite connection</param>
		public ResourceDatabase(string fileName, bool syncWithFileSystem)
		{
			// The file name goes into the data source setting by plain formatting, with no quoting
			// or escaping added. The connection built below is the only one this object opens:
			// every Load method reads _connection, and BeginSaveTransaction hands this same
			// instance to the Save methods.
			var connectionString = string.Format("data source={0}", fileName);

			this._connection = new SQLiteConnection(connectionString, syncWithFileSystem);
		}

		#region Transaction

		/// <summary>
		/// Prepare database for writing.  All tables are dropped and recreated. A new database transaction is started.
		/// </summary>
		/// <returns>The database connection</returns>
		public ConnectionBase BeginSaveTransaction()
		{
		    // The same connection is returned to the caller for all Save calls. Nothing reaches
		    // the file until CommitSaveTransaction runs.
		    var connection = this._connection;

            // The transaction starts before any table is dropped, so the drops, the creates and
            // every insert made later through the returned connection form one unit that
            // CommitSaveTransaction ends. Nothing here checks whether a transaction is already
            // running on the connection.
            connection.BeginTransaction();

            // Tables are dropped and recreated inside the transaction, so a save replaces the
            // whole file content instead of merging with it.
            DropTables(connection);

            // Creating runs only after every drop has finished, so each table starts empty. The
            // Save methods only insert and never update or delete, so they depend on these fresh
            // tables to keep keys such as Name or the pair (Id, LanguageId) free of rows from an
            // earlier save.
            CreateTables(connection);
            
            // The caller passes this connection to each Save method and then to
            // CommitSaveTransaction. The Save methods take the connection as an argument instead
            // of reading _connection, though here both are the same object.
            return connection;
        }

		/// <summary>
		/// Commit the changes at the end of a save operation
		/// </summary>
		/// <param name="connection">The structure database connection</param>
		public void CommitSaveTransaction(ConnectionBase connection)
		{
		    // Only the commit happens here. The connection is not closed, so Load calls can still
		    // follow on this object until CloseConnection or Dispose runs.
		    connection.CommitTransaction();
		}

		#endregion

		#region Tables

		/// <summary>
		/// Removes every table the file can hold, with one helper per table or group, all on the
		/// connection inside the save transaction. The medium and template helpers loop over their
		/// enums, so the number of tables dropped follows the enum members instead of a fixed list.
		/// </summary>
		private void DropTables(ConnectionBase connection)
		{
            this.DropContentTable(connection);
             
            this.DropVersionInfoTable(connection);

            this.DropLanguageTable(connection);

            this.DropTextRoleTable(connection);

            this.DropTypeReferenceTable(connection);

            this.DropFieldReferenceTable(connection);

            // For several tables, such as function declarations and embedded fonts, the order here
            // differs from CreateTables. None of the create statements in this class declares a
            // foreign key, so no table here depends on another being dropped or created first.
            this.DropFunctionDeclarationTable(connection);
            this.DropEmbeddedFontTable(connection);

            this.DropCombinedFontTable(connection);

            this.DropFontDefinitionTable(connection);

            this.DropStyleElementTable(connection);

            this.DropStyleTable(connection);

            this.DropMediumTables(connection);

            this.DropTextTable(connection);

            this.DropControlStyleTable(connection);
            
            // Template tables are named through ResourceTemplates.GetTableName, the same call that
            // CreateTemplateTables, SaveTemplates and LoadTemplates use, so the table dropped here
            // is the one written and read later.
            this.DropTemplateTables(connection);

            this.DropResourceSetTable(connection);
            
		}
      
		/// <summary>
		/// Builds the same tables DropTables removed, empty and inside the save transaction. Each
		/// Create helper gets a statement from the connection's CommandBuilder, sets the table
		/// name, adds the columns and key columns, and runs it at once.
		/// </summary>
		private void CreateTables(ConnectionBase connection)
		{
            // tblContent is created first. Its definition does not tie it to any other table, and
            // rows reach it only from the Save methods of styles, embedded fonts, font
            // definitions, media, texts and templates.
            this.CreateContentTable(connection);
            
            this.CreateVersionInfoTable(connection);

            this.CreateLanguageTable(connection);

            this.CreateTextRoleTable(connection);

            this.CreateTypeReferenceTable(connection);

            this.CreateEmbeddedFontTable(connection);
            
            this.CreateCombinedFontTable(connection);

            this.CreateFieldReferenceTable(connection);

            this.CreateFunctionDeclarationTable(connection);

            this.CreateFontDefinitionTable(connection);

            this.CreateStyleElementTable(connection);

            this.CreateStyleTable(connection);

            // Medium tables are named by ResourceMedia.GetTableName and skipped when that name is
            // empty. SaveMedia and LoadMedia find their table through the same call, which keeps
            // the names written and read in step.
            this.CreateMediumTables(connection);

            this.CreateTextTable(connection);

            this.CreateControlStyleTable(connection);

            this.CreateTemplateTables(connection);

			// The resource set table is created last. SaveResourceSets fills it and then writes
			// each set's font definitions, media, texts and templates into the tables above,
			// tagged with the set's name.
			this.CreateResourceSetTable(connection);
		}

        #region content
		#region drop
        /// <summary>
        /// Drop content table
        /// </summary>
        private void DropContentTable(ConnectionBase connection)
        {
            // Every Drop helper follows these same three steps: get a statement from the
            // connection's CommandBuilder, set the table name, run it.
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = contentTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
		#endregion drop
        #region create
        /// <summary>
        /// Create content table
        /// </summary>
        private void CreateContentTable(ConnectionBase connection)
        {
            // tblContent holds one row per resource and language for styles, embedded fonts, font
            // definitions, media, texts and templates. Their own tables hold only the Id, so each
            // load of those kinds runs a second select here, filtered by that Id.
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = contentTableName;

            // The Id column holds a Guid's text, which is 36 characters and fits within the 40
            // allowed. One content row exists per resource Id and language, as the composite key
            // requires.
            createTableStatement.Columns.Add(columnId, new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnLanguageId, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            // Data is a blob for every resource kind. Texts, styles, font definitions and
            // templates are decoded as UTF-8 when loaded, while embedded fonts and media are kept
            // as raw bytes.
            createTableStatement.Columns.Add(columnData, new ColumnDefinition(DataTypeEnum.Blob), false);

            // The key is the pair (Id, LanguageId), so one resource has at most one row per
            // language. Two resources saved with the same Id and language key would collide here,
            // even when they belong to different resource kinds.
            createTableStatement.PrimaryKeyColumns.Add(columnId);
            createTableStatement.PrimaryKeyColumns.Add(columnLanguageId);

            connection.ExecuteNonQuery(createTableStatement, false);
        }
	    #endregion create
        #endregion content
        #region versionInfo
		#region drop
        /// <summary>
        /// Drop versionInfo table
        /// </summary>
        private void DropVersionInfoTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = versionInfoTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
		#endregion drop
        #region create
        /// <summary>
        /// Create versionInfo table
        /// </summary>
        private void CreateVersionInfoTable(ConnectionBase connection)
        {
            // The version table has one integer column and no key. SaveVersionInfo inserts one row
            // into the recreated table, and LoadVersionInfo reads only the first row returned.
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = versionInfoTableName;

            createTableStatement.Columns.Add(columnVersionNumber, new ColumnDefinition(DataTypeEnum.Int), false);

            connection.ExecuteNonQuery(createTableStatement, false);
        }
	    #endregion create
        #endregion versionInfo
        #endregion Tables

		/// <summary>
		/// Close the connection to resource database
		/// </summary>
		public void CloseConnection()
		{
            // Calling this twice is harmless, since the field is cleared after disposal. Any Load
            // called afterwards works on a null connection.
            if (this._connection != null)
            {
                this._connection.CloseConnection();

                // Now try to cleanly dispose the _connection
                _connection.Dispose();
                // Clearing the field makes a later call skip the whole block. The connection is
                // created only in the constructor, so after this the object cannot open the file
                // again and a new ResourceDatabase is needed.
                _connection = null;
            }
        }

		/// <summary>
		/// Save version info.
		/// </summary>
		/// <param name="versionInfo">The Version info class storing the version number</param>
		/// <param name="connection">The structure database connection</param>
		public void SaveVersionInfo(ResourceVersionInfo versionInfo, ConnectionBase connection)
		{
            {
                // LoadVersionInfo depends on this row. BeginSaveTransaction leaves the table
                // empty, so a save that skips SaveVersionInfo writes a file that LoadVersionInfo
                // rejects with an exception.
                InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                insertStatement.TableName = versionInfoTableName;
                insertStatement.Values.Add(columnVersionNumber, new Constant(versionInfo.VersionNumber));

                connection.ExecuteNonQuery(insertStatement, false);
            }
        }

		/// <summary>
		/// Load version information.
		/// </summary>
		public ResourceVersionInfo LoadVersionInfo()
		{
            // There is no try or catch here, unlike most Load methods, so a missing table or a
            // closed connection reaches the caller as an exception instead of an empty result.
            var result = new ResourceVersionInfo();
			ConnectionBase connection = this._connection;

		    {
				SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

				selectStatement.Select.Add(columnVersionNumber);
				selectStatement.From.Add(versionInfoTableName);

				using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
				{
					if (dataReader.Read())
					{
                        // Only the first row counts; any further rows in the table are ignored.
                        // Convert.ToInt32 throws on a NULL version value, and with no catch here
                        // that error also reaches the caller.
                        result.VersionNumber = Convert.ToInt32(dataReader[columnVersionNumber]);
					}
					else
					{
						// A file without a version row cannot be read, because every Load method
						// needs the version number to choose its columns.
						throw new Exception("No version information found");
					}
				}
            }

            // Callers pass this number to the other Load methods, which test it against fixed
            // thresholds to decide which tables and columns the file holds.
            return result;
		}

        #region Language

        #region Drop
        /// <summary>
        /// Drop Language table
        /// </summary>
        private void DropLanguageTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = languageTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
        #endregion
        #region Create
        /// <summary>
        /// Create Language table
        /// </summary>
        private void CreateLanguageTable(ConnectionBase connection)
        {
            // Language names form the primary key, so two languages whose names are equal under
            // the NoCase setting cannot both be saved.
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = languageTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnDescription, new ColumnDefinition(DataTypeEnum.String), true);
            createTableStatement.Columns.Add(columnCultureId, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, true);
            // IsDefault is the only value stored that bears on order. The list position of the
            // other languages is not stored in the row.
            createTableStatement.Columns.Add(columnIsDefault, new ColumnDefinition(DataTypeEnum.Bool), true);

            createTableStatement.PrimaryKeyColumns.Add(columnName);


            connection.ExecuteNonQuery(createTableStatement, false);

        }

        #endregion

        #region Save
        /// <summary>
        /// Save languages in the database
        /// </summary>
        public void SaveLanguages(List<ResourceLanguage> languages, ConnectionBase connection)
        {
            // An index loop is used instead of foreach because the position decides the IsDefault
            // value below: position 0 is written as true and every later position as false.
            for (int i = 0; i < languages.Count; i++)
            {
                ResourceLanguage resourceLanguage = languages[i];
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = languageTableName;
                    insertStatement.Values.Add(columnName, new Constant(resourceLanguage.Name));
                    // Description and CultureId are written as they are on the language.
                    // LoadLanguages reads them back with Convert.ToString, which turns a NULL into
                    // an empty string.
                    insertStatement.Values.Add(columnDescription, new Constant(resourceLanguage.Description));
                    insertStatement.Values.Add(columnCultureId, new Constant(resourceLanguage.CultureId));
                    // Only the first language in the list is stored as the default. LoadLanguages
                    // relies on this to put that language back in first place.
                    insertStatement.Values.Add(columnIsDefault, new Constant(i == 0));

                    connection.ExecuteNonQuery(insertStatement, false);
                }
            }
        }

		#endregion Save

		#region Load

        /// <summary>
        /// Load languages; the default language comes first
        /// </summary>
		/// <param name="versionNumber">resource version number</param>
		public List<ResourceLanguage> LoadLanguages(int versionNumber)
        {
            // This load has no try or catch, so any error while reading languages reaches the
            // caller, whereas the other resource loads end with a partial list.
            var result = new List<ResourceLanguage>();
            ConnectionBase connection = this._connection;

            {
                SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

                selectStatement.Select.Add(columnName);
                selectStatement.Select.Add(columnDescription);
                selectStatement.Select.Add(columnCultureId);
                selectStatement.Select.Add(columnIsDefault);
                selectStatement.From.Add(languageTableName);

                using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
                {
                    while (dataReader.Read())
                    {
                        var resourceLanguage = new ResourceLanguage();
                        resourceLanguage.Name = Convert.ToString(dataReader[columnName]);
                        resourceLanguage.Description = Convert.ToString(dataReader[columnDescription]);
                        resourceLanguage.CultureId = Convert.ToString(dataReader[columnCultureId]);

                        // Convert.ToBoolean reads the stored flag. SaveLanguages always writes i
                        // == 0, so each row it saved has a value here, with exactly one true row
                        // for any non-empty list.
                        if (Convert.ToBoolean(dataReader[columnIsDefault]))
                        {
                            // The default language is moved to the front, so the order of the
                            // saved list is kept for position 0 only. The order of the other rows
                            // follows what the reader returns.
                            result.Insert(0, resourceLanguage);
                        }
                        else
                        {
                            result.Add(resourceLanguage);
                        }
                    }
                }
            }

            // Example: languages saved as nl, en, fr store IsDefault true only for nl. If the
            // reader returns en, fr, nl, the list becomes [en], then [en, fr], and nl is inserted
            // first, giving [nl, en, fr]. An empty table gives an empty list.
            return result;
        }

		#endregion Load
		#endregion Language

        #region TextRole

        #region Drop
        /// <summary>
        /// Drop TextRole table
        /// </summary>
        private void DropTextRoleTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = textRoleTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
        #endregion
        #region Create
        /// <summary>
        /// Create TextRole table
        /// </summary>
        private void CreateTextRoleTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = textRoleTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnDescription, new ColumnDefinition(DataTypeEnum.String), true);
            // TextRoleType is stored as the enum member's name, not its number, and LoadTextRoles
            // parses that name back.
            createTableStatement.Columns.Add(columnTextRoleType, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);

            connection.ExecuteNonQuery(createTableStatement, false);

        }

        #endregion

        #region Save
        /// <summary>
        /// Save textRoles in the database
        /// </summary>
        public void SaveTextRoles(List<ResourceTextRole> textRoles, ConnectionBase connection)
        {
            foreach (ResourceTextRole resourceTextRole in textRoles)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = textRoleTableName;
                    insertStatement.Values.Add(columnName, new Constant(resourceTextRole.Name));
                    insertStatement.Values.Add(columnDescription, new Constant(resourceTextRole.Description));
                    // ToString writes the member name, so renaming a TextRoleType member makes
                    // files saved before the rename fail to parse in LoadTextRoles, which then
                    // stops at the rows read so far.
                    insertStatement.Values.Add(columnTextRoleType, new Constant(resourceTextRole.TextRoleType.ToString()));

                    connection.ExecuteNonQuery(insertStatement, false);
                }
            }
        }

		#endregion Save
        #region Load
        /// <summary>
        /// Load ResourceTextRole
        /// </summary>
		/// <param name="versionNumber">resource version number</param>
		public List<ResourceTextRole> LoadTextRoles(int versionNumber)
        {
            List<ResourceTextRole> result = new List<ResourceTextRole>();
			// A file without tblTextRole, or any other error while reading, ends in the empty
			// catch below, so the caller gets an empty or partial list and no exception.
			try
			{
				ConnectionBase connection = this._connection;

				{
					SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

					selectStatement.Select.Add(columnName);
					selectStatement.Select.Add(columnDescription);
					selectStatement.Select.Add(columnTextRoleType);
					selectStatement.From.Add(textRoleTableName);

					using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
					{
						while (dataReader.Read())
						{
							ResourceTextRole resourceTextRole = new ResourceTextRole();
							resourceTextRole.Name = Convert.ToString(dataReader[columnName]);
							resourceTextRole.Description = Convert.ToString(dataReader[columnDescription]);
                            // Enum names are parsed ignoring case, matching the NoCase columns. An
                            // unknown name throws, and the catch then returns only the rows read
                            // so far.
                            resourceTextRole.TextRoleType = (TextRoleType)Enum.Parse(typeof(TextRoleType), Convert.ToString(dataReader[columnTextRoleType]), true);

							result.Add(resourceTextRole);
						}
					}
				}
			}
			catch
			{
			}

            return result;
        }

		#endregion Load
		#endregion TextRole

        #region TypeReference

        #region Drop
        /// <summary>
        /// Drop TypeReference table
        /// </summary>
        private void DropTypeReferenceTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = typeReferenceTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
        #endregion
        #region Create
        /// <summary>
        /// Create TypeReference table
        /// </summary>
        private void CreateTypeReferenceTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = typeReferenceTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnDescription, new ColumnDefinition(DataTypeEnum.String), true);
            // DataType holds a DataType member name, written by SaveTypeReferences and parsed back
            // ignoring case.
            createTableStatement.Columns.Add(columnDataType, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);

            connection.ExecuteNonQuery(createTableStatement, false);

        }
        #endregion

        #region Save
        /// <summary>
        /// Save typeReferences in the database
        /// </summary>
        public void SaveTypeReferences(List<ResourceTypeReference> typeReferences, ConnectionBase connection)
        {
            foreach (ResourceTypeReference resourceTypeReference in typeReferences)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = typeReferenceTableName;
                    insertStatement.Values.Add(columnName, new Constant(resourceTypeReference.Name));
                    insertStatement.Values.Add(columnDescription, new Constant(resourceTypeReference.Description));
                    // As with text roles, the data type is stored by member name.
                    // LoadTypeReferences parses it back ignoring case, so only a renamed member
                    // stops older files from loading.
                    insertStatement.Values.Add(columnDataType, new Constant(resourceTypeReference.DataType.ToString()));

                    connection.ExecuteNonQuery(insertStatement, false);
                }
            }
        }

		#endregion Save

		#region Load

        /// <summary>
        /// Load ResourceTypeReference
        /// </summary>
		/// <param name="versionNumber">resource version number</param>
		public List<ResourceTypeReference> LoadTypeReferences(int versionNumber)
        {
            List<ResourceTypeReference> result = new List<ResourceTypeReference>();
            // Type references exist only from version 3. A missing table is swallowed by the catch
            // and gives an empty list.
            if (versionNumber > 2)
            {
				// Catch exception Table tblTypeReference does not exist
				try
				{
					ConnectionBase connection = this._connection;

					{
						SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

						selectStatement.Select.Add(columnName);
						selectStatement.Select.Add(columnDescription);
						selectStatement.Select.Add(columnDataType);
						selectStatement.From.Add(typeReferenceTableName);

						using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
						{
							while (dataReader.Read())
							{
								ResourceTypeReference resourceTypeReference = new ResourceTypeReference();
								resourceTypeReference.Name = Convert.ToString(dataReader[columnName]);
								resourceTypeReference.Description = Convert.ToString(dataReader[columnDescription]);
								// An unknown data type name throws inside Enum.Parse, and the
								// catch then returns the references read before this row.
								resourceTypeReference.DataType = (DataType)Enum.Parse(typeof(DataType), Convert.ToString(dataReader[columnDataType]), true);

								result.Add(resourceTypeReference);
							}
						}
					}
				}
				catch
				{
				}
            }
          
            return result;
        }
             

		#endregion Load
		#endregion TypeReference

        #region FieldReference
        #region Drop
        /// <summary>
        /// Drop FieldReference table
        /// </summary>
        private void DropFieldReferenceTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = fieldReferenceTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
		#endregion drop
        #region create
        /// <summary>
        /// Create FieldReference table
        /// </summary>
        private void CreateFieldReferenceTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = fieldReferenceTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnDescription, new ColumnDefinition(DataTypeEnum.String), true);
            // FieldType stores a DataType member name, like the DataType column of
            // tblTypeReference.
            createTableStatement.Columns.Add(columnFieldType, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);

            connection.ExecuteNonQuery(createTableStatement, false);

        }
		#endregion create

        #region Save
        /// <summary>
        /// Save FieldReferences in the database
        /// </summary>
        public void SaveFieldReferences(List<ResourceFieldReference> fieldReferences, ConnectionBase connection)
        {
            foreach (ResourceFieldReference resourceFieldReference in fieldReferences)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = fieldReferenceTableName;
                    insertStatement.Values.Add(columnName, new Constant(resourceFieldReference.Name));
                    insertStatement.Values.Add(columnDescription, new Constant(resourceFieldReference.Description));
                    insertStatement.Values.Add(columnFieldType, new Constant(resourceFieldReference.FieldType.ToString()));

                    connection.ExecuteNonQuery(insertStatement, false);
                }
            }
        }

		#endregion Save

		#region Load

        /// <summary>
        /// Load ResourceFieldReference
        /// </summary>
		/// <param name="versionNumber">resource version number</param>
		public List<ResourceFieldReference> LoadFieldReferences(int versionNumber)
        {
            // Unlike type references, field references are read at every version. A file without
            // tblFieldReference gives an empty list through the catch below.
            List<ResourceFieldReference> result = new List<ResourceFieldReference>();
			// Catch exception Table tblFieldReference does not exist
			try
			{
				ConnectionBase connection = this._connection;

				{
					SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

					selectStatement.Select.Add(columnName);
					selectStatement.Select.Add(columnDescription);
					selectStatement.Select.Add(columnFieldType);
					selectStatement.From.Add(fieldReferenceTableName);

					// This reader is opened with true where most others pass false; the flag is
					// passed on to ExecuteDataReader as is.
					using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, true))
					{
						while (dataReader.Read())
						{
							ResourceFieldReference resourceFieldReference = new ResourceFieldReference();
							resourceFieldReference.Name = Convert.ToString(dataReader[columnName]);
							resourceFieldReference.Description = Convert.ToString(dataReader[columnDescription]);
							// FieldType is parsed as a DataType ignoring case. An unknown name
							// ends the load at this row through the catch.
							resourceFieldReference.FieldType = (DataType)Enum.Parse(typeof(DataType), Convert.ToString(dataReader[columnFieldType]), true);

							result.Add(resourceFieldReference);
						}
					}
				}
			}
			catch
			{
			}
          
            return result;
        }
             
		#endregion Load
		#endregion FieldReference

        #region FunctionDeclaration
        #region Drop
        /// <summary>
        /// Drop FunctionDeclaration table
        /// </summary>
        private void DropFunctionDeclarationTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = functionDeclarationTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
		#endregion drop
        #region create
        /// <summary>
        /// Create FunctionDeclaration table
        /// </summary>
        private void CreateFunctionDeclarationTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = functionDeclarationTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnDescription, new ColumnDefinition(DataTypeEnum.String), true);
            createTableStatement.Columns.Add(columnReturnType, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            // ArgumentTypes is a single string column. SaveFunctionDeclarations flattens the
            // argument list into it, and the load splits it again.
            createTableStatement.Columns.Add(columnArgumentTypes, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);

            connection.ExecuteNonQuery(createTableStatement, false);

        }
		#endregion create

        #region Save
        /// <summary>
        /// Save FunctionDeclarations in the database
        /// </summary>
        public void SaveFunctionDeclarations(List<ResourceFunctionDeclaration> FunctionDeclarations, ConnectionBase connection)
        {
            foreach (ResourceFunctionDeclaration resourceFunctionDeclaration in FunctionDeclarations)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = functionDeclarationTableName;

                    insertStatement.Values.Add(columnName, new Constant(resourceFunctionDeclaration.Name));
                    insertStatement.Values.Add(columnDescription, new Constant(resourceFunctionDeclaration.Description));
                    // The return type is stored by member name and parsed back ignoring case.
                    insertStatement.Values.Add(columnReturnType, new Constant(resourceFunctionDeclaration.ReturnType.ToString()));
                    // The argument types are joined with commas, so LoadFunctionDeclarations
                    // splits them on ',' in the same order.
                    insertStatement.Values.Add(columnArgumentTypes, new Constant(String.Join(",", resourceFunctionDeclaration.ArgumentTypes.ConvertAll((DataType dt) => dt.ToString()))));

                    connection.ExecuteNonQuery(insertStatement, false);
                }
            }
        }

		#endregion Save

		#region Load

        /// <summary>
        /// Load ResourceFunctionDeclaration
        /// </summary>
		public List<ResourceFunctionDeclaration> LoadFunctionDeclarations(int versionNumber)
        {
            List<ResourceFunctionDeclaration> result = new List<ResourceFunctionDeclaration>();

            // Function declarations exist only from version 29. Earlier files return an empty list
            // without querying.
            if (versionNumber >= 29)
            {
                // Catch exception Table tblFunctionDeclaration does not exist
                try
                {
                    ConnectionBase connection = this._connection;

                    {
                        SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

                        selectStatement.Select.Add(columnName);
                        selectStatement.Select.Add(columnDescription);
                        selectStatement.Select.Add(columnReturnType);
                        selectStatement.Select.Add(columnArgumentTypes);

                        selectStatement.From.Add(functionDeclarationTableName);

                        using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, true))
                        {
                            while (dataReader.Read())
                            {
                                ResourceFunctionDeclaration resourceFunctionDeclaration = new ResourceFunctionDeclaration();

                                resourceFunctionDeclaration.Name = Convert.ToString(dataReader[columnName]);
                                resourceFunctionDeclaration.Description = Convert.ToString(dataReader[columnDescription]);
                                // The return type is parsed ignoring case, but the argument types
                                // below go through Enum.Parse without that flag, so each argument
                                // name must match the member's case exactly as ToString wrote it.
                                resourceFunctionDeclaration.ReturnType = (DataType)Enum.Parse(typeof(DataType), Convert.ToString(dataReader[columnReturnType]), true);
                                // Argument types are saved as a comma-joined list of enum names.
                                // An empty list saves an empty string, and Split skips empty
                                // items, so it gives no argument types.
                                resourceFunctionDeclaration.ArgumentTypes.AddRange(Convert.ToString(dataReader[columnArgumentTypes]).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().ConvertAll((string s) => (DataType)Enum.Parse(typeof(DataType), s)));

                                // Example: argument types [String, String] are saved as
                                // "String,String", split into two names and parsed back into a
                                // list with two entries in the same order.
                                result.Add(resourceFunctionDeclaration);
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            return result;
        }
             
		#endregion Load
		#endregion FunctionDeclaration

        #region StyleElement

        #region Drop
        /// <summary>
        /// Drop StyleElement table
        /// </summary>
        private void DropStyleElementTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = styleElementTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
        #endregion
        #region Create
        /// <summary>
        /// Create StyleElement table
        /// </summary>
        private void CreateStyleElementTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = styleElementTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnType, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnReferenceCount, new ColumnDefinition(DataTypeEnum.Int), false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);

            connection.ExecuteNonQuery(createTableStatement, false);
        }
        #endregion

        #region Save
        /// <summary>
        /// Save styleElements in the database
        /// </summary>
        public void SaveStyleElements(List<ResourceStyleElement> resourceStyleElements, ConnectionBase connection)
        {
            // Each element becomes one row. Name is the primary key, so element names must be
            // unique within one save.
            foreach (ResourceStyleElement resourceStyleElement in resourceStyleElements)
            {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = styleElementTableName;
                    insertStatement.Values.Add(columnName, new Constant(resourceStyleElement.Name));
                    // TypeName is stored in the column named Type, and LoadStyleElements reads
                    // that column back into TypeName.
                    insertStatement.Values.Add(columnType, new Constant(resourceStyleElement.TypeName));
                    // The reference count of a style element is always saved as 0, and
                    // LoadStyleElements never reads it back.
                    insertStatement.Values.Add(columnReferenceCount, new Constant(0));

                    connection.ExecuteNonQuery(insertStatement, false);
            }
        }
		#endregion Save

		#region Load
        /// <summary>
        /// Load ResourceStyleElement
        /// </summary>
        public List<ResourceStyleElement> LoadStyleElements(int versionNumber)
        {
            // Style elements are read at every version. The catch turns a missing table or any
            // read error into an empty or partial list.
            List<ResourceStyleElement> result = new List<ResourceStyleElement>();

            try
            {
                ConnectionBase connection = this._connection;

                {
                    SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

                    selectStatement.Select.Add(columnName);
                    selectStatement.Select.Add(columnType);
                    selectStatement.Select.Add(columnReferenceCount);
                    selectStatement.From.Add(styleElementTableName);

                    using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
                    {
                        while (dataReader.Read())
                        {
                            ResourceStyleElement resourceStyleElement = new ResourceStyleElement();
                            resourceStyleElement.Name = Convert.ToString(dataReader[columnName]);

                            resourceStyleElement.TypeName = Convert.ToString(dataReader[columnType]);
                            result.Add(resourceStyleElement);
                        }
                    }
                }
            }
            catch
            {
            }
            
            return result;
        }
		#endregion Load
		#endregion StyleElement

        #region Style

        #region Drop
        /// <summary>
        /// Drop Style table
        /// </summary>
        private void DropStyleTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = styleTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
        #endregion
        #region Create
        /// <summary>
        /// Create Style table
        /// </summary>
        private void CreateStyleTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = styleTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
			// The style table keeps Id as an ordinary column outside its key, and uses it only to
			// find the style's rows in tblContent.
			createTableStatement.Columns.Add(columnId, new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnReferenceCount, new ColumnDefinition(DataTypeEnum.Int), false);
            // Image holds bytes; LoadStyles turns any stored value that is not a byte array back
            // into a null Image.
            createTableStatement.Columns.Add(columnImage, new ColumnDefinition(DataTypeEnum.Blob), true);

            createTableStatement.PrimaryKeyColumns.Add(columnName);

            connection.ExecuteNonQuery(createTableStatement, false);
        }
        #endregion

        #region Save
        /// <summary>
        /// Save styles in the database
        /// </summary>
        public void SaveStyles(List<ResourceStyle> resourceStyles, ConnectionBase connection)
        {
            foreach (ResourceStyle resourceStyle in resourceStyles)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = styleTableName;
                    insertStatement.Values.Add(columnName, new Constant(resourceStyle.Name));
                    // The Guid's text is written here and again as the content key below.
                    // LoadStyles reads this column back and queries tblContent with it, so both
                    // writes must use the same Id.
                    insertStatement.Values.Add(columnId, new Constant(resourceStyle.Id.ToString()));
                    insertStatement.Values.Add(columnReferenceCount, new Constant(resourceStyle.ReferenceCount));
                    insertStatement.Values.Add(columnImage, new Constant(resourceStyle.Image));

                    connection.ExecuteNonQuery(insertStatement, false);
                }

                // The style acts as a dictionary from language key to content. Each key gives one
                // tblContent row, so a style with three language keys adds three rows.
                foreach (string langId in resourceStyle.Keys)
                {
                    {
                        InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                        insertStatement.TableName = contentTableName;

                        insertStatement.Values.Add(columnId, new Constant(resourceStyle.Id.ToString()));
                        insertStatement.Values.Add(columnLanguageId, new Constant(langId));
                        insertStatement.Values.Add(columnData, new Constant(resourceStyle[langId]));

                        connection.ExecuteNonQuery(insertStatement, false);
                    }
                }
            }
        }
		#endregion Save

		#region Load
        /// <summary>
        /// Load ResourceStyle
        /// </summary>
		public List<ResourceStyle> LoadStyles(int versionNumber)
        {
            // Styles are read at every version, but the ReferenceCount and Image columns are gated
            // by version below, both in the select and in the read.
            List<ResourceStyle> result = new List<ResourceStyle>();

			try
			{
				ConnectionBase connection = this._connection;

				{
					SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

					selectStatement.Select.Add(columnName);
					selectStatement.Select.Add(columnId);
					// The ReferenceCount column exists only from version 6, and the select must
					// not name a missing column, so both the select and the read test the same
					// version.
					if (versionNumber > 5) // version 6 -> ReferenceCount
					{
						selectStatement.Select.Add(columnReferenceCount);
					}
					// The Image column exists only from version 10. Older files leave Image unset
					// on the style.
					if (versionNumber > 9) // version 10 -> Image
					{
						selectStatement.Select.Add(columnImage);
					}
					selectStatement.From.Add(styleTableName);


					using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
					{
						while (dataReader.Read())
						{
							ResourceStyle resourceStyle = new ResourceStyle();
							resourceStyle.Name = Convert.ToString(dataReader[columnName]);
							// Guid.Parse throws on text that is not a Guid, which ends the load at
							// this row through the catch below.
							resourceStyle.Id = Guid.Parse(Convert.ToString(dataReader[columnId]));
							if (versionNumber > 5) // version 6 -> ReferenceCount
							{
								resourceStyle.ReferenceCount = Convert.ToInt32(dataReader[columnReferenceCount]);
							}
							else
							{
								// Files before version 6 give every style a reference count of
								// zero.
								resourceStyle.ReferenceCount = 0;
							}
							if (versionNumber > 9) // version 10 -> Image
							{
								// A NULL image comes back as a non-byte value, so only an actual
								// byte array is taken as the image.
								if (dataReader[columnImage] is byte[])
								{
									resourceStyle.Image = (byte[])dataReader[columnImage];
								}
								else
								{
									resourceStyle.Image = null;
								}
							}

							// This second query runs once per style while the outer reader is
							// still open, so the connection must allow two open readers at once.
							// Every load that reads tblContent nests its queries the same way.
							SelectStatementBase selectSubStatement = connection.CommandBuilder.CreateSelect();

							selectSubStatement.Select.Add(columnId);
							selectSubStatement.Select.Add(columnLanguageId);
							selectSubStatement.Select.Add(columnData);
							selectSubStatement.From.Add(contentTableName);

							// The per-language content of every resource type shares tblContent
							// and is keyed by the Id text. Because of this, Ids must be unique
							// across all resource types, not just within one table.
							selectSubStatement.Where.And(new ConditionEqual(new Identifier(columnId),
																			new Constant(Convert.ToString(dataReader[columnId]))));

							using (IDataReader dataSubReader = connection.ExecuteDataReader(selectSubStatement, false))
							{
								while (dataSubReader.Read())
								{
                                    // Content is stored as a blob and is decoded as UTF-8 here,
                                    // which assumes the save wrote UTF-8 bytes for the text value.
                                    resourceStyle.Add(Convert.ToString(dataSubReader[columnLanguageId]), Encoding.UTF8.GetString((byte[])dataSubReader[columnData]));
                                }
							}

							result.Add(resourceStyle);
						}
					}

				}
			}
			catch(Exception e)
			{
                // Unlike the empty catches of the other loads, this one prints the error message
                // to the console. The styles read before the error are still returned.
                Console.WriteLine(e.Message);
            }

            return result;
        }
		#endregion Load
		#endregion Style

        #region EmbeddedFont

        #region Drop
        /// <summary>
        /// Drop EmbeddedFont table
        /// </summary>
        private void DropEmbeddedFontTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = embeddedFontTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
        #endregion
        #region Create
        /// <summary>
        /// Create EmbeddedFont table
        /// </summary>
        private void CreateEmbeddedFontTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = embeddedFontTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
			// Id links the font to its bytes in tblContent; the font table itself holds only the
			// name and that Id.
			createTableStatement.Columns.Add(columnId, new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);

            connection.ExecuteNonQuery(createTableStatement, false);

        }
        #endregion
        #region Save
        /// <summary>
        /// Save EmbeddedFonts in the database
        /// </summary>
        public void SaveEmbeddedFonts(List<ResourceEmbeddedFont> resourceEmbeddedFonts, ConnectionBase connection)
        {
            foreach (ResourceEmbeddedFont resourceEmbeddedFont in resourceEmbeddedFonts)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = embeddedFontTableName;

                    insertStatement.Values.Add(columnName, new Constant(resourceEmbeddedFont.Name));
                    insertStatement.Values.Add(columnId, new Constant(resourceEmbeddedFont.Id.ToString()));

                    connection.ExecuteNonQuery(insertStatement, false);
                }
                // Each language key of the font gives one tblContent row. LoadEmbeddedFonts reads
                // those rows back as raw bytes without decoding them as text.
                foreach (string langId in resourceEmbeddedFont.Keys)
                {
                    {
                        InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                        insertStatement.TableName = contentTableName;

                        insertStatement.Values.Add(columnId, new Constant(resourceEmbeddedFont.Id.ToString()));
                        insertStatement.Values.Add(columnLanguageId, new Constant(langId));
                        insertStatement.Values.Add(columnData, new Constant(resourceEmbeddedFont[langId]));

                        connection.ExecuteNonQuery(insertStatement, false);
                    }
                }
            }
        }
		#endregion Save

		#region Load
        /// <summary>
        /// Load ResourceEmbeddedFont
        /// </summary>
		public List<ResourceEmbeddedFont> LoadEmbeddedFonts(int versionNumber)
        {
            List<ResourceEmbeddedFont> result = new List<ResourceEmbeddedFont>();

            // Embedded fonts, combined fonts and control styles exist only from version 29. The
            // same threshold is written here as greater than 28.
            if (versionNumber > 28)
            {
                try
                {
					ConnectionBase connection = this._connection;

					{
						SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

						selectStatement.Select.Add(columnName);
						selectStatement.Select.Add(columnId);

						selectStatement.From.Add(embeddedFontTableName);


						using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
						{
							while (dataReader.Read())
							{
								ResourceEmbeddedFont resourceEmbeddedFont = new ResourceEmbeddedFont();
								resourceEmbeddedFont.Name = Convert.ToString(dataReader[columnName]);
								// The Id is parsed as a Guid, but the content query below filters
								// on the stored text, not on the parsed Guid.
								resourceEmbeddedFont.Id = Guid.Parse(Convert.ToString(dataReader[columnId]));

								SelectStatementBase selectSubStatement = connection.CommandBuilder.CreateSelect();

								selectSubStatement.Select.Add(columnId);
								selectSubStatement.Select.Add(columnLanguageId);
								selectSubStatement.Select.Add(columnData);
								selectSubStatement.From.Add(contentTableName);

								selectSubStatement.Where.And(new ConditionEqual(new Identifier(columnId),
                                                                                new Constant(Convert.ToString(dataReader[columnId]))));

                                using (IDataReader dataSubReader = connection.ExecuteDataReader(selectSubStatement, false))
                                {
                                    while (dataSubReader.Read())
									{
										// The data is cast straight to byte[] and kept as bytes. A
										// value that is not a byte array fails this cast and ends
										// the load through the catch, which prints the message.
										resourceEmbeddedFont.Add(Convert.ToString(dataSubReader[columnLanguageId]), (byte[])dataSubReader[columnData]);
									}
								}

								result.Add(resourceEmbeddedFont);
							}
						}

					}
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            return result;
        }
		#endregion Load
		#endregion EmbeddedFont

        #region CombinedFont

        #region Drop
        /// <summary>
        /// Drop CombinedFont table
        /// </summary>
        private void DropCombinedFontTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = combinedFontTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
        #endregion
        #region Create
        /// <summary>
        /// Create CombinedFont table
        /// </summary>
        private void CreateCombinedFontTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = combinedFontTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            // FontDefinition is not a key column here. Only Name, which receives the dictionary
            // value, must be unique.
            createTableStatement.Columns.Add(columnFontDefinition, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);

            connection.ExecuteNonQuery(createTableStatement, false);
        }
        #endregion
        #region Save
        /// <summary>
        /// Save CombinedFonts in the database
        /// </summary>
        public void SaveCombinedFonts(SortedDictionary<string, string> combinedFonts, ConnectionBase connection)
        {
            // SortedDictionary enumerates in key order, so rows are inserted sorted by key.
            foreach (KeyValuePair<string, string> kvp in combinedFonts)
            {
                {
                    // Because the value goes into Name, the primary key, two dictionary entries
                    // with the same value cannot both be saved. The dictionary itself only
                    // guarantees that the keys differ.
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = combinedFontTableName;

                    // The dictionary key is stored as FontDefinition and the value as Name, which
                    // is the reverse of what the column names suggest. LoadCombinedFonts swaps
                    // them back in the same way.
                    insertStatement.Values.Add(columnName, new Constant(kvp.Value));
                    insertStatement.Values.Add(columnFontDefinition, new Constant(kvp.Key));

                    connection.ExecuteNonQuery(insertStatement, false);
                }
            }
        }

		#endregion Save

		#region Load
        /// <summary>
        /// Load CombinedFonts
        /// </summary>
		public SortedDictionary<string, string> LoadCombinedFonts(int versionNumber)
        {
            // Keys are compared case-insensitively, matching the NoCase column. Two font
            // definitions that differ only in case would make Add throw, and the catch below would
            // then end the load early.
            SortedDictionary<string, string> result = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Uses the same version-29 test as embedded fonts and control styles. Earlier files
            // get the empty dictionary created above, still with its case-insensitive comparer.
            if (versionNumber > 28)
            {
                try
                {
					ConnectionBase connection = this._connection;

					{
						SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

						selectStatement.Select.Add(columnName);
						selectStatement.Select.Add(columnFontDefinition);

						selectStatement.From.Add(combinedFontTableName);


						using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
						{
							while (dataReader.Read())
							{
								// Example: an entry with key K and value V is saved as Name V and
								// FontDefinition K. This Add takes FontDefinition as the key and
								// Name as the value, which gives K mapped to V again.
								result.Add(Convert.ToString(dataReader[columnFontDefinition]), Convert.ToString(dataReader[columnName]));
                            }
						}

					}
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            return result;
        }
		#endregion Load
		#endregion CombinedFont

        #region ControlStyle

        #region Drop
        /// <summary>
        /// Drop ControlStyle table
        /// </summary>
        private void DropControlStyleTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = controlStyleTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
		#endregion drop
        #region create
        /// <summary>
        /// Create ControlStyle table
        /// </summary>
        private void CreateControlStyleTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = controlStyleTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
			// ControlStyle is a blob column even though the value is a string; the load decodes
			// the bytes as UTF-8.
			createTableStatement.Columns.Add(columnControlStyle, new ColumnDefinition(DataTypeEnum.Blob), false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);

            connection.ExecuteNonQuery(createTableStatement, false);
        }
		#endregion create

        #region Save
        /// <summary>
        /// Save ControlStyles in the database
        /// </summary>
        public void SaveControlStyles(List<ResourceControlStyle> resourceControlStyles, ConnectionBase connection)
        {
            foreach (ResourceControlStyle resourceControlStyle in resourceControlStyles)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = controlStyleTableName;

                    insertStatement.Values.Add(columnName, new Constant(resourceControlStyle.Name));
                    // The control style value is passed to the insert as is. LoadControlStyles
                    // expects the stored bytes to be UTF-8 text.
                    insertStatement.Values.Add(columnControlStyle, new Constant(resourceControlStyle.ControlStyle));

                    connection.ExecuteNonQuery(insertStatement, false);
                }
            }
        }

		#endregion Save

		#region Load

        /// <summary>
        /// Load ControlStyle
        /// </summary>
		public List<ResourceControlStyle> LoadControlStyles(int versionNumber)
        {
            List<ResourceControlStyle> result = new List<ResourceControlStyle>();

            // Control styles exist only from version 29, using the same greater-than-28 test as
            // the font tables.
            if (versionNumber > 28)
            {
                try
                {
					ConnectionBase connection = this._connection;

					{
						SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

						selectStatement.Select.Add(columnName);
						selectStatement.Select.Add(columnControlStyle);

						selectStatement.From.Add(controlStyleTableName);


						using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
						{
							while (dataReader.Read())
							{
								ResourceControlStyle resourceControlStyle = new ResourceControlStyle();
								resourceControlStyle.Name = Convert.ToString(dataReader[columnName]);
                                // The blob is cast to byte[] and decoded as UTF-8. A value of any
                                // other kind fails the cast, and the catch prints the message and
                                // keeps the control styles read so far.
                                resourceControlStyle.ControlStyle = Encoding.UTF8.GetString((byte[])dataReader[columnControlStyle]);

                                result.Add(resourceControlStyle);
							}
						}
					}
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            return result;
        }
		#endregion Load
		#endregion ControlStyle

        #region FontDefinition

        #region Drop
        /// <summary>
        /// Drop FontDefinition table
        /// </summary>
        private void DropFontDefinitionTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = fontDefinitionTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
		#endregion drop
        #region create
        /// <summary>
        /// Create FontDefinition table
        /// </summary>
        private void CreateFontDefinitionTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = fontDefinitionTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnResourceSetName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
			createTableStatement.Columns.Add(columnId, new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnFontType, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);
            // The key is (Name, ResourceSetName), so one font name can exist once at the top
            // level, with an empty set name, and once in each resource set.
            createTableStatement.PrimaryKeyColumns.Add(columnResourceSetName);

            connection.ExecuteNonQuery(createTableStatement, false);

            CreateNonUniqueIndexStatementBase createIndexStatement;

            createIndexStatement = connection.CommandBuilder.CreateCreateNonUniqueIndex();
            // The non-unique index on ResourceSetName serves the per-set filter that each Load
            // method uses.
            createIndexStatement.IndexName = String.Format("NUIX_1_{0}", fontDefinitionTableName);
            createIndexStatement.ObjectName = fontDefinitionTableName;
            createIndexStatement.Columns.Add(new Identifier(columnResourceSetName));
            connection.ExecuteNonQuery(createIndexStatement, false);
        }
        #endregion
        #region Save
        /// <summary>
        /// Save FontDefinitions in the database
        /// </summary>
        public void SaveFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, ConnectionBase connection, string resourceSetName="")
        {
            // Every row written by one call gets the same resourceSetName. LoadFontDefinitions
            // must be given that name to find these rows again.
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = fontDefinitionTableName;

                    insertStatement.Values.Add(columnName, new Constant(resourceFontDefinition.Name));
                    insertStatement.Values.Add(columnResourceSetName, new Constant(resourceSetName));
                    // The Id goes into the font table here and into each content row below, which
                    // is how LoadFontDefinitions joins the two.
                    insertStatement.Values.Add(columnId, new Constant(resourceFontDefinition.Id.ToString()));
                    // FontType is stored by member name and parsed back ignoring case.
                    insertStatement.Values.Add(columnFontType, new Constant(resourceFontDefinition.FontType.ToString()));

                    connection.ExecuteNonQuery(insertStatement, false);
                }

                foreach (string langId in resourceFontDefinition.Keys)
                {
                    {
                        InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                        insertStatement.TableName = contentTableName;

                        insertStatement.Values.Add(columnId, new Constant(resourceFontDefinition.Id.ToString()));
                        insertStatement.Values.Add(columnLanguageId, new Constant(langId));
                        insertStatement.Values.Add(columnData, new Constant(resourceFontDefinition[langId]));

                        connection.ExecuteNonQuery(insertStatement, false);
                    }
                }
            }
        }

		#endregion Save

		#region Load
        /// <summary>
        /// Load ResourceFontDefinition
        /// </summary>
		public List<ResourceFontDefinition> LoadFontDefinitions(int versionNumber, string resourceSetName="")
        {
            // Reads the font definitions of one resource set with their per-language content. No
            // version is tested, so the font table is queried for a file of any version.
            List<ResourceFontDefinition> result = new List<ResourceFontDefinition>();

            try
            {
				ConnectionBase connection = this._connection;

				{
					SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

					selectStatement.Select.Add(columnName);
					selectStatement.Select.Add(columnResourceSetName);
					selectStatement.Select.Add(columnId);
					selectStatement.Select.Add(columnFontType);
					selectStatement.From.Add(fontDefinitionTableName);
					// Only the fonts of the given resource set are read. The default empty name
					// selects those saved outside any set.
					selectStatement.Where.And(new ConditionEqual(new Identifier(columnResourceSetName),
																 new Constant(resourceSetName)));


					using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
					{
						while (dataReader.Read())
						{
							ResourceFontDefinition resourceFontDefinition = new ResourceFontDefinition();
							resourceFontDefinition.Name = Convert.ToString(dataReader[columnName]);
							resourceFontDefinition.Id = Guid.Parse(Convert.ToString(dataReader[columnId]));
							resourceFontDefinition.FontType = (FontType)Enum.Parse(typeof(FontType), Convert.ToString(dataReader[columnFontType]), true);

							SelectStatementBase selectSubStatement = connection.CommandBuilder.CreateSelect();

							selectSubStatement.Select.Add(columnId);
							selectSubStatement.Select.Add(columnLanguageId);
							selectSubStatement.Select.Add(columnData);
							selectSubStatement.From.Add(contentTableName);

							selectSubStatement.Where.And(new ConditionEqual(new Identifier(columnId),
                                                                            new Constant(Convert.ToString(dataReader[columnId]))));
                            // The content query runs once per font while the outer reader is still
                            // open, keyed by the Id text just read.
                            using (IDataReader dataSubReader = connection.ExecuteDataReader(selectSubStatement, false))
                            {
                                while (dataSubReader.Read())
								{
                                    // Font definition content is decoded as UTF-8 text, unlike
                                    // embedded fonts, whose content stays as bytes.
                                    resourceFontDefinition.Add(Convert.ToString(dataSubReader[columnLanguageId]), Encoding.UTF8.GetString((byte[])dataSubReader[columnData]));
								}
							}

							result.Add(resourceFontDefinition);
						}
					}

				}
            }
            catch
            {
            }
          
            return result;
        }
             
		#endregion Load
		#endregion FontDefinition

        #region MediumTable
        #region Drop
        /// <summary>
        /// Drop MediumTable table
        /// </summary>
        private void DropMediumTables(ConnectionBase connection)
        {
            // One table per MediumType value is dropped and created. The table name comes from
            // ResourceMedia.GetTableName, so adding an enum value also adds a table.
            foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
            {
                // "" is no table (GetTableName): Internet, Other and Screen name no stored medium
                if (ResourceMedia.GetTableName(mediumType) != "")
                this.DropMediumTable(ResourceMedia.GetTableName(mediumType), connection);
            }
        }
		#endregion drop
        #region Create
        /// <summary>
        /// Create MediumTable table
        /// </summary>
        private void CreateMediumTables(ConnectionBase connection)
        {
            // Creates a table only for medium types whose table name is not empty: the same test
            // DropMediumTables uses, and the one LoadMedia applies before querying.
            foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
            {
                if (ResourceMedia.GetTableName(mediumType) != "")
                this.CreateMediumTable(ResourceMedia.GetTableName(mediumType), connection);
            }
        }

        /// <summary>
        /// Drop Medium table
        /// </summary>
        private void DropMediumTable(string tableName, ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = tableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }

        /// <summary>
        /// Create Medium table
        /// </summary>
        private void CreateMediumTable(string tableName, ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = tableName;

            // Every medium table has the same shape: Name, ResourceSetName and Id, keyed by Name
            // within a set and indexed on ResourceSetName.
            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnResourceSetName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
			createTableStatement.Columns.Add(columnId, new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);
            createTableStatement.PrimaryKeyColumns.Add(columnResourceSetName);

            connection.ExecuteNonQuery(createTableStatement, false);

            CreateNonUniqueIndexStatementBase createIndexStatement;

            createIndexStatement = connection.CommandBuilder.CreateCreateNonUniqueIndex();
            // Each index name is built from its table name, so a table named X gets the index
            // NUIX_1_X and no two medium tables share an index name.
            createIndexStatement.IndexName = String.Format("NUIX_1_{0}", tableName);
            createIndexStatement.ObjectName = tableName;
            createIndexStatement.Columns.Add(new Identifier(columnResourceSetName));
            connection.ExecuteNonQuery(createIndexStatement, false);
        }
		#endregion create
        #region Save
        /// <summary>
        /// Save Media in the database
        /// </summary>
        public void SaveMedia(MediumType mediumType, List<ResourceMedium> resourceMedia, ConnectionBase connection, string resourceSetName = "")
        {
            // With an empty list the loop body never runs, so medium types that LoadMedia filled
            // with empty lists add no rows here, including those whose table name is empty.
            foreach (ResourceMedium resourceMedium in resourceMedia)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    // The table is chosen from the medium type through ResourceMedia.GetTableName,
                    // which gives the same name CreateMediumTables used.
                    insertStatement.TableName = ResourceMedia.GetTableName(mediumType);

                    insertStatement.Values.Add(columnName, new Constant(resourceMedium.Name));
                    insertStatement.Values.Add(columnResourceSetName, new Constant(resourceSetName));
                    insertStatement.Values.Add(columnId, new Constant(resourceMedium.Id.ToString()));

                    connection.ExecuteNonQuery(insertStatement, false);
                }

                foreach (string langId in resourceMedium.Keys)
                {
                    {
                        InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                        insertStatement.TableName = contentTableName;

                        insertStatement.Values.Add(columnId, new Constant(resourceMedium.Id.ToString()));
                        insertStatement.Values.Add(columnLanguageId, new Constant(langId));
                        // Medium content goes into the blob as given, and LoadMedia reads it back
                        // as raw bytes.
                        insertStatement.Values.Add(columnData, new Constant(resourceMedium[langId]));

                        connection.ExecuteNonQuery(insertStatement, false);
                    }
                }
            }
        }

		#endregion Save

		#region Load
        /// <summary>
        /// Load ResourceMedium
        /// </summary>
		public List<ResourceMedium> LoadMedia(int versionNumber, MediumType mediumType, string resourceSetName="")
        {
            List<ResourceMedium> result = new List<ResourceMedium>();
            if (ResourceMedia.GetTableName(mediumType) == "") return result; // "" is no table: Internet, Other, Screen and the presentation media store none

            try
            {
				ConnectionBase connection = this._connection;

				{
					SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

					selectStatement.Select.Add(columnName);
					selectStatement.Select.Add(columnResourceSetName);
					selectStatement.Select.Add(columnId);
					selectStatement.From.Add(ResourceMedia.GetTableName(mediumType));
					selectStatement.Where.And(new ConditionEqual(new Identifier(columnResourceSetName),
																 new Constant(resourceSetName)));


					using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
					{
						while (dataReader.Read())
						{
							ResourceMedium resourceMedium = new ResourceMedium();
							resourceMedium.Name = Convert.ToString(dataReader[columnName]);
							resourceMedium.Id = Guid.Parse(Convert.ToString(dataReader[columnId]));
							// The medium type is not stored in the row; it comes from the
							// argument, since each type has its own table.
							resourceMedium.MediumType = mediumType;

							SelectStatementBase selectSubStatement = connection.CommandBuilder.CreateSelect();

							selectSubStatement.Select.Add(columnId);
							selectSubStatement.Select.Add(columnLanguageId);
							selectSubStatement.Select.Add(columnData);
							selectSubStatement.From.Add(contentTableName);

							selectSubStatement.Where.And(new ConditionEqual(new Identifier(columnId),
                                                                            new Constant(Convert.ToString(dataReader[columnId]))));

                            using (IDataReader dataSubReader = connection.ExecuteDataReader(selectSubStatement, false))
                            {
                                while (dataSubReader.Read())
								{
                                    // Medium content is kept as bytes and is not decoded.
                                    resourceMedium.Add(Convert.ToString(dataSubReader[columnLanguageId]), (byte[])dataSubReader[columnData]);
								}
							}

							result.Add(resourceMedium);
						}
					}

				}
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return result;
        }
             
		#endregion Load
		#endregion MediumTable

        #region Text
		#region Drop
        /// <summary>
		/// Drop Text table
        /// </summary>
        private void DropTextTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = textTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
		#endregion drop
        #region Create
        /// <summary>
		/// Create Text table
        /// </summary>
        private void CreateTextTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = textTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            // The text table has the same (Name, ResourceSetName) key as fonts and media, but gets
            // no extra index on ResourceSetName.
            createTableStatement.Columns.Add(columnResourceSetName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
			createTableStatement.Columns.Add(columnId, new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);
			// TextType holds the enum member's name, written by SaveTexts and parsed back ignoring
			// case.
			createTableStatement.Columns.Add(columnTextType, new ColumnDefinition(DataTypeEnum.String){ NoCase = true }, false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);
            createTableStatement.PrimaryKeyColumns.Add(columnResourceSetName);

            connection.ExecuteNonQuery(createTableStatement, false);
        }
		#endregion create

        #region Save
        /// <summary>
        /// Save Texts in the database
        /// </summary>
        public void SaveTexts(List<ResourceText> resourceTexts, ConnectionBase connection, string resourceSetName="")
        {
            // Each text writes one row here and one tblContent row per language key below, all
            // under the same Id text.
            foreach (ResourceText resourceText in resourceTexts)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = textTableName;

                    insertStatement.Values.Add(columnName, new Constant(resourceText.Name));
                    insertStatement.Values.Add(columnResourceSetName, new Constant(resourceSetName));
                    insertStatement.Values.Add(columnId, new Constant(resourceText.Id.ToString()));
                    insertStatement.Values.Add(columnTextType, new Constant(resourceText.TextType.ToString()));

                    connection.ExecuteNonQuery(insertStatement, false);
                }

                foreach (string langId in resourceText.Keys)
                {
					// content is not used; the value is read from the text again for the insert.
					string content = resourceText[langId];

					{
                        InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                        insertStatement.TableName = contentTableName;

                        insertStatement.Values.Add(columnId, new Constant(resourceText.Id.ToString()));
                        insertStatement.Values.Add(columnLanguageId, new Constant(langId));
                        insertStatement.Values.Add(columnData, new Constant(resourceText[langId]));

                        connection.ExecuteNonQuery(insertStatement, false);
                    }
                }
            }
        }

		#endregion Save

		#region Load
        /// <summary>
        /// Load ResourceText
        /// </summary>
		public List<ResourceText> LoadTexts(int versionNumber, string resourceSetName="")
        {
            // Reads the texts of one resource set with their per-language content; no version is
            // tested.
            List<ResourceText> result = new List<ResourceText>();

			try
			{
				ConnectionBase connection = this._connection;

				{
					SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

					selectStatement.Select.Add(columnName);
					selectStatement.Select.Add(columnResourceSetName);
					selectStatement.Select.Add(columnId);
					selectStatement.Select.Add(columnTextType);
					selectStatement.From.Add(textTableName);
					selectStatement.Where.And(new ConditionEqual(new Identifier(columnResourceSetName),
																 new Constant(resourceSetName)));


					using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
					{
						while (dataReader.Read())
						{
							ResourceText resourceText = new ResourceText();
							  resourceText.Name       = Convert.ToString(dataReader[columnName]);
							  resourceText.Id         = Guid.Parse(Convert.ToString(dataReader[columnId]));
						      resourceText.TextType   = (TextType)Enum.Parse(typeof(TextType), Convert.ToString(dataReader[columnTextType]), true);

							SelectStatementBase selectSubStatement = connection.CommandBuilder.CreateSelect();

							selectSubStatement.Select.Add(columnId);
							selectSubStatement.Select.Add(columnLanguageId);
							selectSubStatement.Select.Add(columnData);
							selectSubStatement.From.Add(contentTableName);

							selectSubStatement.Where.And(new ConditionEqual(new Identifier(columnId),
                                                                            new Constant(Convert.ToString(dataReader[columnId]))));

                            using (IDataReader dataSubReader = connection.ExecuteDataReader(selectSubStatement, false))
                            {
                                while (dataSubReader.Read())
								{
                                    // Text content is decoded from the blob as UTF-8.
                                    resourceText.Add(Convert.ToString(dataSubReader[columnLanguageId]), Encoding.UTF8.GetString((byte[])dataSubReader[columnData]));
								}
							}

							result.Add(resourceText);
						}
					}

				}
			}
			catch
			{
			}

            return result;
        }

		#endregion Load
		#endregion Text
		
        #region Templates
        #region Drop
        /// <summary>
        /// Drop Template tables
        /// </summary>
        private void DropTemplateTables(ConnectionBase connection)
        {
            // One table per TemplateTarget value, with the name taken from
            // ResourceTemplates.GetTableName.
            foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)).Cast<TemplateTarget>().Distinct()) // a same-meaning alias (Error = ErrorPage) names no second table
            {
                this.DropTemplateTable(ResourceTemplates.GetTableName(templateTarget), connection);
            }
        }
		#endregion drop
        #region create
        /// <summary>
        /// Create Template tables
        /// </summary>
        private void CreateTemplateTables(ConnectionBase connection)
        {
            // Distinct matters because Enum.GetValues lists a value once per member name, so two
            // names that share one value would otherwise ask for the same table twice.
            foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)).Cast<TemplateTarget>().Distinct())
            {
                this.CreateTemplateTable(ResourceTemplates.GetTableName(templateTarget), connection);
            }
        }

        /// <summary>
        /// Drop Template table
        /// </summary>
        private void DropTemplateTable(string tableName, ConnectionBase connection)
        {
            // Every template table is dropped through this shared helper, under a name from
            // ResourceTemplates.GetTableName.
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = tableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }

        /// <summary>
        /// Create Template table
        /// </summary>
        private void CreateTemplateTable(string tableName, ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = tableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnResourceSetName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
			createTableStatement.Columns.Add(columnId, new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);
			createTableStatement.Columns.Add(columnDescription, new ColumnDefinition(DataTypeEnum.String), true);
			createTableStatement.Columns.Add(columnImage, new ColumnDefinition(DataTypeEnum.Blob), true);
            // Index is stored per template. LoadTemplates reads it for files of version 2 and up
            // to keep the templates in order.
            createTableStatement.Columns.Add(columnIndex, new ColumnDefinition(DataTypeEnum.Int), false);

            createTableStatement.PrimaryKeyColumns.Add(columnName);
            createTableStatement.PrimaryKeyColumns.Add(columnResourceSetName);

            connection.ExecuteNonQuery(createTableStatement, false);

            CreateNonUniqueIndexStatementBase createIndexStatement;

            createIndexStatement = connection.CommandBuilder.CreateCreateNonUniqueIndex();
            createIndexStatement.IndexName = String.Format("NUIX_1_{0}", tableName);
            createIndexStatement.ObjectName = tableName;
            createIndexStatement.Columns.Add(new Identifier(columnResourceSetName));
            // Like font definitions and media, each template table gets its own non-unique index
            // on ResourceSetName, named after the table.
            connection.ExecuteNonQuery(createIndexStatement, false);
        }
		#endregion create
        #region Save
        /// <summary>
        /// Save Templates in the database
        /// </summary>
		public void SaveTemplates(TemplateTarget templateTarget, List<ResourceTemplate> templates, ConnectionBase connection, string resourceSetName="")
        {
            // All templates of one call go to the single table of templateTarget. SaveResourceSets
            // calls this once for each entry of a set's Templates dictionary.
            foreach (ResourceTemplate resourceTemplate in templates)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = ResourceTemplates.GetTableName(templateTarget);

                    insertStatement.Values.Add(columnName, new Constant(resourceTemplate.Name));
                    insertStatement.Values.Add(columnResourceSetName, new Constant(resourceSetName));
                    insertStatement.Values.Add(columnId, new Constant(resourceTemplate.Id.ToString()));
                    insertStatement.Values.Add(columnDescription, new Constant(resourceTemplate.Description));
                    // Image may be null; LoadTemplates turns any stored value that is not a byte
                    // array back into a null Image.
                    insertStatement.Values.Add(columnImage, new Constant(resourceTemplate.Image));
                    // Index is written as given and not renumbered here, so gaps or repeated
                    // values are stored as they are.
                    insertStatement.Values.Add(columnIndex, new Constant(resourceTemplate.Index));

                    connection.ExecuteNonQuery(insertStatement, false);
                }

                foreach (string langId in resourceTemplate.Keys)
                {
                    {
                        InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                        insertStatement.TableName = contentTableName;

                        insertStatement.Values.Add(columnId, new Constant(resourceTemplate.Id.ToString()));
                        insertStatement.Values.Add(columnLanguageId, new Constant(langId));
                        insertStatement.Values.Add(columnData, new Constant(resourceTemplate[langId]));

                        connection.ExecuteNonQuery(insertStatement, false);
                    }
                }
            }
        }

		#endregion Save

		#region Load
		/// <summary>
		/// Tells whether the file's version can hold the table of the given template target.
		/// Targets not listed are assumed to exist in every version.
		/// </summary>
		private static bool IsSupported(int versionNumber, TemplateTarget templateTarget)
		{
			// Example: BlaiseSimpleListBox needs version 8 or higher, so a version 7 file gives
			// false and LoadTemplates returns an empty list. BlaiseSimpleRosterGrid needs 24, so
			// version 23 gives false and 24 gives true.
			switch (templateTarget)
            {
                case TemplateTarget.BlaiseCalendar:
                case TemplateTarget.BlaiseSuggestValue:
                case TemplateTarget.BlaiseCodeLayout:
                case TemplateTarget.BlaiseCodes:
                case TemplateTarget.BlaisePlayPlanTimeBox:
                    // These five targets need version 12 or higher.
                    return versionNumber > 11;
                case TemplateTarget.BlaiseSimpleListBox :
                    return versionNumber > 7;
                case TemplateTarget.BlaiseSimpleDynamicGrid :
                case TemplateTarget.BlaiseSimpleRosterGrid :
                case TemplateTarget.BlaiseSimpleRosterSingleGrid :
                    return versionNumber >= 24;
                default :
                    // Every target not listed is treated as present in every version. If a file
                    // lacks its table, the catch in LoadTemplates returns an empty list.
                    return true;
            }
		}
		
        /// <summary>
        /// Load ResourceTemplate
        /// </summary>
		public List<ResourceTemplate> LoadTemplates(int versionNumber, TemplateTarget templateTarget, string resourceSetName="")
        {
            List<ResourceTemplate> result = new List<ResourceTemplate>();

            // A target the version cannot hold gives an empty list without a query.
            // LoadResourceSets asks for every TemplateTarget value in each set, so this test runs
            // often.
            if (IsSupported(versionNumber, templateTarget))
            {
                try
                {
					ConnectionBase connection = this._connection;

					{
						SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

						selectStatement.Select.Add(columnName);
						selectStatement.Select.Add(columnResourceSetName);
						selectStatement.Select.Add(columnId);
						selectStatement.Select.Add(columnDescription);
						selectStatement.Select.Add(columnImage);
						if (versionNumber > 1) // version 2 -> Index
						{
							selectStatement.Select.Add(columnIndex);
						}
						selectStatement.From.Add(ResourceTemplates.GetTableName(templateTarget));
						selectStatement.Where.And(new ConditionEqual(new Identifier(columnResourceSetName),
																	 new Constant(resourceSetName)));


						using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
						{
                            // Example: for a file before version 2 with three rows, a named
                            // resource set gets Index 0, 1 and 2 in reader order, while an empty
                            // set name gives each of the three Index 0.
                            int index = 0;

							while (dataReader.Read())
							{
								ResourceTemplate resourceTemplate = new ResourceTemplate();
								resourceTemplate.Name = Convert.ToString(dataReader[columnName]);
								resourceTemplate.Description = Convert.ToString(dataReader[columnDescription]);
								if (dataReader[columnImage] is byte[])
								{
									resourceTemplate.Image = (byte[])dataReader[columnImage];
								}
								else
								{
									resourceTemplate.Image = null;
								}
							    resourceTemplate.Id = Guid.Parse(Convert.ToString(dataReader[columnId]));
                                // The target is not stored in the row; each target has its own
                                // table, so it is taken from the argument.
                                resourceTemplate.TemplateTarget = templateTarget;
								if (versionNumber > 1) // version 2 -> Index
								{
									resourceTemplate.Index = Convert.ToInt32(dataReader[columnIndex]);
								}
								else
								{
									// Fall back when ordering in database folders are not maintained
									if (string.IsNullOrEmpty(resourceSetName))
									{
										// Resource dll
										resourceTemplate.Index = 0;
									}
									else
									{
										// Resource set xml directory
										resourceTemplate.Index = index;
									}
									// The counter only advances in the pre-version-2 branch,
									// because the stored Index is used otherwise.
									++index;
								}

								SelectStatementBase selectSubStatement = connection.CommandBuilder.CreateSelect();

								selectSubStatement.Select.Add(columnId);
								selectSubStatement.Select.Add(columnLanguageId);
								selectSubStatement.Select.Add(columnData);
								selectSubStatement.From.Add(contentTableName);

								selectSubStatement.Where.And(new ConditionEqual(new Identifier(columnId),
                                                                               new Constant(Convert.ToString(dataReader[columnId]))));

								// The content query runs once per template while the outer reader
								// is still open, and each row's blob is decoded as UTF-8.
								using (IDataReader dataSubReader = connection.ExecuteDataReader(selectSubStatement, false))
								{
									while (dataSubReader.Read())
									{
										resourceTemplate.Add(Convert.ToString(dataSubReader[columnLanguageId]), Encoding.UTF8.GetString((byte[])dataSubReader[columnData]));
									}
								}

								result.Add(resourceTemplate);
							}
						}
					}
				}
                catch
                {
                }
            }

            // Any error, such as an unreadable Id or a missing table, ends in the empty catch and
            // returns the templates read before it.
            return result;
        }
        #endregion Load
        #endregion Templates
		
        #region ResourceSet

        #region Drop
		/// <summary>
		/// Drop ResourceSet table
		/// </summary>
        private void DropResourceSetTable(ConnectionBase connection)
        {
            DropTableStatementBase dropTableStatement = connection.CommandBuilder.CreateDropTable();

            dropTableStatement.ObjectName = resourceSetTableName;

            connection.ExecuteNonQuery(dropTableStatement, false);

        }
        #endregion
        #region Create
        /// <summary>
		/// Create ResourceSet table
		/// </summary>
        private void CreateResourceSetTable(ConnectionBase connection)
        {
            CreateTableStatementBase createTableStatement = connection.CommandBuilder.CreateCreateTable();

            createTableStatement.ObjectName = resourceSetTableName;

            createTableStatement.Columns.Add(columnName, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, false);
            createTableStatement.Columns.Add(columnNumberOfPageItems, new ColumnDefinition(DataTypeEnum.Int), false);
            createTableStatement.Columns.Add(columnDesignWidth, new ColumnDefinition(DataTypeEnum.Int), false);
            createTableStatement.Columns.Add(columnDesignHeight, new ColumnDefinition(DataTypeEnum.Int), false);
            // ResizeMode is stored as the enum member name and parsed back ignoring case.
            createTableStatement.Columns.Add(columnResizeMode, new ColumnDefinition(DataTypeEnum.String), false);
            createTableStatement.Columns.Add(columnCondition, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, true);
            createTableStatement.Columns.Add(columnIntroPage, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, true);
            createTableStatement.Columns.Add(columnReceiptPage, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, true);
            createTableStatement.Columns.Add(columnStyle, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, true);
            // RequiredStyle is an integer column holding 1 or 0 for a boolean flag.
            createTableStatement.Columns.Add(columnRequiredStyle, new ColumnDefinition(DataTypeEnum.Int), false);
            createTableStatement.Columns.Add(columnAbortPage, new ColumnDefinition(DataTypeEnum.String) { NoCase = true }, true);

            createTableStatement.PrimaryKeyColumns.Add(columnName);

            connection.ExecuteNonQuery(createTableStatement, false);
        }
        #endregion

        #region Save
        /// <summary>
        /// Save ResourceSets in the database
        /// </summary>
        public void SaveResourceSets(List<ResourceSet> resourceSets, ConnectionBase connection)
        {
            // Each set writes its own row first and then its children tagged with its name, so a
            // set's font definitions, media, texts and templates all land in the shared tables
            // under that ResourceSetName.
            foreach (ResourceSet resourceSet in resourceSets)
            {
                {
                    InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();

                    insertStatement.TableName = resourceSetTableName;

                    insertStatement.Values.Add(columnName, new Constant(resourceSet.Name));
                    insertStatement.Values.Add(columnNumberOfPageItems, new Constant(resourceSet.NumberOfPageItems));
                    insertStatement.Values.Add(columnDesignWidth, new Constant(resourceSet.DesignWidth));
                    insertStatement.Values.Add(columnDesignHeight, new Constant(resourceSet.DesignHeight));
                    insertStatement.Values.Add(columnResizeMode, new Constant(resourceSet.ResizeMode.ToString()));
                    insertStatement.Values.Add(columnCondition, new Constant(resourceSet.Condition));
                    insertStatement.Values.Add(columnIntroPage, new Constant(resourceSet.IntroPage));
                    insertStatement.Values.Add(columnReceiptPage, new Constant(resourceSet.ReceiptPage));
                    insertStatement.Values.Add(columnStyle, new Constant(resourceSet.Style));
                    // Example: RequiredStyle true is written as 1 and false as 0. The load treats
                    // any non-zero value as true.
                    insertStatement.Values.Add(columnRequiredStyle, new Constant(resourceSet.RequiredStyle ? 1 : 0));
                    insertStatement.Values.Add(columnAbortPage, new Constant(resourceSet.AbortPage));

                    connection.ExecuteNonQuery(insertStatement, false);
                }

                // Child resources are saved with the set's name as their ResourceSetName. Items
                // saved without a set use the empty string, which is how the top-level loads find
                // them.
                this.SaveFontDefinitions(resourceSet.FontDefinitions, connection, resourceSet.Name);

                // Every entry of the set's Media dictionary is saved; an entry with an empty list
                // adds no rows.
                foreach (KeyValuePair<MediumType, List<ResourceMedium>> kvp in resourceSet.Media)
                {
                    this.SaveMedia(kvp.Key, kvp.Value, connection, resourceSet.Name);
                }

                this.SaveTexts(resourceSet.Texts, connection, resourceSet.Name);

                // Each template target in the set's Templates dictionary goes to its own table
                // through SaveTemplates.
                foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in resourceSet.Templates)
                {
                    this.SaveTemplates(kvp.Key, kvp.Value, connection, resourceSet.Name);
                }
            }
        }

		#endregion Save

		#region Load
        /// <summary>
		/// Load ResourceSet
        /// </summary>
		public List<ResourceSet> LoadResourceSets(int versionNumber)
        {
			// ResourceSets supported by all versions.
            List<ResourceSet> result = new List<ResourceSet>();
			
			// Catch exception Table tblResourceSet does not exist.
			try
			{
				ConnectionBase connection = this._connection;

				{
					SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();

					selectStatement.Select.Add(columnName);
					// Each column is selected only from the version that added it: Condition from
					// 4, the page and design settings from 5, Style from 9, AbortPage from 12 and
					// RequiredStyle from 21. The read below must use the same thresholds, or the
					// reader is asked for a column it does not hold.
					if (versionNumber > 3) // FourthVersion
					{
						selectStatement.Select.Add(columnCondition);
					}
					if (versionNumber > 4) // FifthVersion
					{
						selectStatement.Select.Add(columnNumberOfPageItems);
						selectStatement.Select.Add(columnDesignWidth);
						selectStatement.Select.Add(columnDesignHeight);
						selectStatement.Select.Add(columnResizeMode);
						selectStatement.Select.Add(columnIntroPage);
						selectStatement.Select.Add(columnReceiptPage);
					}
					if (versionNumber > 8) // NinthVersion
					{
						selectStatement.Select.Add(columnStyle);
					}
					if (versionNumber > 11)
					{
						selectStatement.Select.Add(columnAbortPage);
					}
					if (versionNumber > 20)
					{
						selectStatement.Select.Add(columnRequiredStyle);
					}
					
					selectStatement.From.Add(resourceSetTableName);


					// For each set row, this loop runs further loads for the set's font
					// definitions, every MediumType, its texts and every TemplateTarget, all while
					// this reader stays open.
					using (IDataReader dataReader = connection.ExecuteDataReader(selectStatement, false))
					{
						while (dataReader.Read())
						{
							ResourceSet resourceSet = new ResourceSet();
							resourceSet.Name = Convert.ToString(dataReader[columnName]);
							if (versionNumber > 3) // FourthVersion
							{
								// Condition is read with Convert.ToString, so a NULL condition
								// becomes an empty string, the same value that files before
								// version 4 get.
								resourceSet.Condition = Convert.ToString(dataReader[columnCondition]);
							}
							else
							{
								resourceSet.Condition = String.Empty;
							}
							if (versionNumber > 4) // FifthVersion
							{
								resourceSet.NumberOfPageItems = Convert.ToInt32(dataReader[columnNumberOfPageItems]);
								resourceSet.DesignWidth = Convert.ToInt32(dataReader[columnDesignWidth]);
								resourceSet.DesignHeight = Convert.ToInt32(dataReader[columnDesignHeight]);
								// ResizeMode is parsed ignoring case. An unknown name ends the
								// load at this set through the catch below.
								resourceSet.ResizeMode = (ResizeMode)Enum.Parse(typeof(ResizeMode), Convert.ToString(dataReader[columnResizeMode]), true);
								resourceSet.IntroPage = Convert.ToString(dataReader[columnIntroPage]);
								resourceSet.ReceiptPage = Convert.ToString(dataReader[columnReceiptPage]);
							}
							else
							{
								// Files of version 4 or lower have no columns for these values, so
								// fixed values stand in: 4 page items, an 800 by 600 design size,
								// Grow resize mode and empty intro and receipt pages.
								resourceSet.NumberOfPageItems = 4;
								resourceSet.DesignWidth = 800;
								resourceSet.DesignHeight = 600;
								resourceSet.ResizeMode = ResizeMode.Grow;
								resourceSet.IntroPage = "";
								resourceSet.ReceiptPage = "";
							}
							if (versionNumber > 8) // NinthVersion
							{
								// Style, and AbortPage below, also become empty strings when the
								// stored value is NULL or when the version comes before the
								// column.
								resourceSet.Style = Convert.ToString(dataReader[columnStyle]);
							}
							else
							{
								resourceSet.Style = "";
							}
							if (versionNumber > 11)
							{
								resourceSet.AbortPage = Convert.ToString(dataReader[columnAbortPage]);
							}
							else
							{
								resourceSet.AbortPage = "";
							}
							if (versionNumber > 20)
							{
								// RequiredStyle is stored as the integer 1 or 0; SaveResourceSets
								// writes it the same way.
								resourceSet.RequiredStyle = Convert.ToInt32(dataReader[columnRequiredStyle]) != 0 ? true : false;
							}
							else
							{
								resourceSet.RequiredStyle = false;
							}

							// The font definitions, media and texts of a set are read with the
							// set's name as the key, so a row saved with a different resource set
							// name is never found here.
							resourceSet.FontDefinitions = LoadFontDefinitions(versionNumber, resourceSet.Name);
						
						    // Every MediumType gets a key, including those without a table,
						    // because LoadMedia returns an empty list for them.
						    resourceSet.Media = new Dictionary<MediumType, List<ResourceMedium>>();
						    foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
						    {
						        resourceSet.Media.Add(mediumType, LoadMedia(versionNumber, mediumType, resourceSet.Name));
						    }

							resourceSet.Texts = LoadTexts(versionNumber, resourceSet.Name);

							// Templates are loaded per resource set, one list per template target.
							resourceSet.Templates = new Dictionary<TemplateTarget, List<ResourceTemplate>>();
							// Every TemplateTarget value gets a key; targets the version cannot
							// hold map to the empty lists that LoadTemplates returns for them.
							foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
							{
								resourceSet.Templates.Add(templateTarget, LoadTemplates(versionNumber, templateTarget, resourceSet.Name));
							}
							
							// A set is added even when some of its child loads failed, since each
							// child load catches its own errors and returns what it read.
							result.Add(resourceSet);
						}
					}

				}
			}
			catch
			{
			}

            // An error in the set rows themselves, such as a missing table, ends in the empty
            // catch and returns the sets added so far.
            return result;
		}		
		#endregion Load
		#endregion ResourceSet

		/// <summary>
        /// Close database
		/// </summary>
		public void Dispose()
		{
			// Dispose only calls CloseConnection, so a using block around this object closes the
			// file at its end, and disposing after an explicit close does nothing more.
			CloseConnection();
        }
    }
}
