/*
 * Renders the generic statement tokens as SQLite SQL and answers dialect questions such as row
 * limiting, identifier length and supported features. One shared instance, Value, is returned by
 * the CommandBuilder property, and the constructor is protected. The Create methods hand out
 * SQLite statement classes, except for sequences and stored procedures, which throw
 * NotSupportedException. The Append overloads write each token into the SQL text, and for
 * parameters and constants they also add a matching command parameter, so the text and the
 * parameter list grow together.
 */
using System;
using System.Data;
using System.Text;

namespace PritaNor.Blaise.Data.DAL
{
	public class SQLiteCommandBuilder : CommandBuilderBase
	{
		/// <summary>
		/// Identifier length cap checked by CreateIdentifierFromName.
		/// </summary>
		private const int MAX_IDENTIFIER_SIZE = 62;
		/// <summary>
		/// Largest string size declared as nvarchar2; larger sizes are declared as memo in the
		/// column definition.
		/// </summary>
		private const int MAX_STRINGCOLUMN_SIZE = 2000;
		private const int MAX_TABLE_COLUMNS = 2000;
		private const string TIME_FORMAT_STRING = "";
		private const string VERSION_STAMP_FORMAT = "";
		private const string VERSION_STAMP_SELECT_FORMAT = "";
		private const string VERSION_STAMP_WRITE_FORMAT = "";
		/// <summary>
		/// SQLite expression for the current local date and time; SELECTSYSDATE wraps the same
		/// expression in a query.
		/// </summary>
		private const string SYSDATESTRING = "datetime('now', 'localtime')";
		private const string SELECTSYSDATE = "Select datetime('now', 'localtime')";
		private const string COMMENTCHARACTERS = "-- ";

		public override CommandBuilderBase.RowLimitTypeEnum RowLimitType
		{
			get
			{
				return RowLimitTypeEnum.Limit;
			}
		}

		public override bool CanCreateDataFile
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// True because the IDENTIFIER column type is written as integer primary key autoincrement.
		/// </summary>
		public override bool IdentityColumnMustBePrimaryKey
		{
			get
			{
				return true;
			}
		}
		public override bool CanAddPrimaryKeyViaAlterTableStatement
		{
			get
			{
				return false;
			}
		}
		public override string CommentCharacters
		{
			get
			{
				return COMMENTCHARACTERS;
			}
		}
		/// <summary>
		/// The shared instance; the protected constructor limits further instances to subclasses.
		/// </summary>
		public static readonly SQLiteCommandBuilder Value = new SQLiteCommandBuilder();

		public override CommandBuilderBase CommandBuilder
		{
			get { return Value; }
		}

		public override DropIndexStatementBase CreateDropIndex()
		{
			return new SQLiteDropIndexStatement();
		}
		public override CreateSequenceStatementBase CreateCreateSequence()
		{
			throw new NotSupportedException();
		}

		public override DropSequenceStatementBase CreateDropSequence()
		{
			throw new NotSupportedException();
		}
		public override CaseWhenStatementBase CreateCaseWhen()
		{
			return new SQLiteCaseWhenStatement();
		}

		public override AddPrimaryKeyStatementBase CreateAddPrimaryKey()
		{
			return new SQLiteAddPrimaryKeyStatement();
		}

		public override CreateNonUniqueIndexStatementBase CreateCreateNonUniqueIndex()
		{
			return new SQLiteCreateNonUniqueIndexStatement();
		}

		public override CreateUniqueIndexStatementBase CreateCreateUniqueIndex()
		{
			return new SQLiteCreateUniqueIndexStatement();
		}

		public override SelectStatementBase CreateSelect()
		{
			return new SQLiteSelectStatement();
		}

		public override InsertStatementBase CreateInsert()
		{
			return new SQLiteInsertStatement();
		}

		public override UpdateStatementBase CreateUpdate()
		{
			return new SQLiteUpdateStatement();
		}

		public override SequenceNextValStatementBase CreateSequenceNextVal()
		{
			throw new NotSupportedException();
		}

		public override DeleteStatementBase CreateDelete()
		{
			return new SQLiteDeleteStatement();
		}

		public override CreateTableStatementBase CreateCreateTable()
		{
			return new SQLiteCreateTableStatement();
		}

		public override DropTableStatementBase CreateDropTable()
		{
			return new SQLiteDropTableStatement();
		}

		public override StoredProcStatementBase CreateStoredProc(string name)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// This dialect has no group begin or end markers: both are null and SQLGrouping is false.
		/// </summary>
		public override string SQLGroupBegin
		{
			get { return null; }
		}

		public override string SQLGroupEnd
		{
			get { return null; }
		}

		public override bool SQLGrouping
		{
			get { return false; }
		}

		public override string SelectSysdate
		{
			get
			{
				return SELECTSYSDATE;
			}
		}

		#region Protected Constructors

		protected SQLiteCommandBuilder()
		{
		}

		#endregion Protected Constructors

		public override int MaxIdentifierSize
		{
			get
			{
				return MAX_IDENTIFIER_SIZE;
			}
		}

		public override int MaxStringColumnSize
		{
			get
			{
				return MAX_STRINGCOLUMN_SIZE;
			}
		}

		public override int MaxTableColumns
		{
			get
			{
				return MAX_TABLE_COLUMNS;
			}
		}

		public override string TimeFormatString
		{
			get
			{
				return TIME_FORMAT_STRING;
			}
		}

		public override bool SupportsVersioning
		{
			get
			{
				return true;
			}
		}

		public override string VersionStampFormat
		{
			get
			{
				return VERSION_STAMP_FORMAT;
			}
		}

		public override string VersionStampSelectFormat
		{
			get
			{
				return VERSION_STAMP_SELECT_FORMAT;
			}
		}

		public override string VersionStampWriteFormat
		{
			get
			{
				return VERSION_STAMP_WRITE_FORMAT;
			}
		}

		public override bool SupportsRecordStreams
		{
			get
			{
				return true;
			}
		}

		public override bool SupportsCatalogs
		{
			get
			{
				return false;
			}
		}

		public override bool SupportsSchemas
		{
			get
			{
				return false;
			}
		}

		public override string SysdateString
		{
			get
			{
				return SYSDATESTRING;
			}
		}

		/// <summary>
		/// Replaces '.', '[' and ']' with '_', e.g. "main.[Order]" becomes "main__Order_". A result
		/// longer than 62 characters is cut to its first 61.
		/// </summary>
		public override string CreateIdentifierFromName(string name)
		{
			string result = name.Replace('.', '_');
			result = result.Replace('[', '_')
				.Replace(']', '_');
			if (result.Length > MAX_IDENTIFIER_SIZE)
			{
				result = result.Substring(0, 61);
			}
			return result;
		}

		/// <summary>
		/// An unnamed parameter is named from the current parameter count, so the first becomes
		/// par0 and the next par1. The text gets a colon-prefixed name such as :par0, while the
		/// parameter itself is named without the colon. Only its DbType is set here.
		/// </summary>
		protected override void Append(IDbCommand command, StringBuilder sql, Parameter parameter)
		{
			string parName = parameter.Name;
			if ((parName == null) || parName.Length == 0)
			{
				parName = "par" + command.Parameters.Count.ToString();
			}
			sql.Append(":" + parName);
			IDbDataParameter param = command.CreateParameter();
			param.ParameterName = parName;
			param.DbType = parameter.DbType;
			command.Parameters.Add(param);
		}

		/// <summary>
		/// Wraps the identifier in square brackets, e.g. Order becomes [Order].
		/// </summary>
		protected override void Append(IDbCommand command, StringBuilder sql, Identifier identifier)
		{
			sql.Append("[");
			sql.Append(identifier.ToString());
			sql.Append("]");
		}

		/// <summary>
		/// Constants are sent as parameters rather than written into the text; naming works as in
		/// the Parameter overload, but the Value is set instead of the DbType.
		/// </summary>
		protected override void Append(IDbCommand command, StringBuilder sql, Constant constant)
		{
			string parName = constant.Name;
			if ((parName == null) || parName.Length == 0)
			{
				parName = "par" + command.Parameters.Count.ToString();
			}
			sql.Append(":" + parName);
			IDbDataParameter param = command.CreateParameter();
			param.ParameterName = parName;
			param.Value = constant.Value;
			command.Parameters.Add(param);
		}

		/// <summary>
		/// Keywords are upper-cased, and one that trims to AS is written as a single space, so an
		/// alias is written without AS.
		/// </summary>
		protected override void Append(IDbCommand command, StringBuilder sql, Keyword keyword)
		{
			string strKeyword = keyword.ToString().ToUpper();
			if (strKeyword.Trim() != "AS")
			{
				sql.Append(strKeyword);
			}
			else
				sql.Append(" ");
		}

		/// <summary>
		/// Writes a space and then the SQLite type for the column; a data type with no case here
		/// produces only the space. NoCase adds collate nocase after whatever type was written.
		/// </summary>
		protected override void Append(IDbCommand command, StringBuilder sql, ColumnDefinition columnDefinition)
		{
			sql.Append(" ");
			switch (columnDefinition.DataType)
			{
				// The column carries the table's primary key in its own definition, which is why
				// IdentityColumnMustBePrimaryKey is true.
				case DataTypeEnum.IDENTIFIER:
					sql.Append("integer primary key autoincrement");
					break;
				case DataTypeEnum.BIGINT:
					sql.Append("largeint");
					break;
				case DataTypeEnum.TINYINT:
				case DataTypeEnum.INT:
					sql.Append("integer");
					break;
				case DataTypeEnum.DATE:
					sql.Append("datetime");
					break;
				case DataTypeEnum.DATETIME:
					sql.Append("datetime");
					break;
				case DataTypeEnum.TIME:
					sql.Append("datetime");
					break;
				case DataTypeEnum.BLOB:
					sql.Append("blob");
					break;
				// Size picks the type: 3000 gives memo, 50 gives nvarchar2(50), and 0 or less
				// gives nvarchar2(2000). In that last case the definition's Size is also set to
				// 2000, so later readers of the definition see the applied size.
				case DataTypeEnum.STRING:
					if (columnDefinition.Size > MAX_STRINGCOLUMN_SIZE)
					{
						// Max. stringcolumn size is 2000 characters. Larger fields must be defined as memofield
						sql.Append("memo");
					}
					else
					{
						if (columnDefinition.Size <= 0)
						{
							columnDefinition.Size = MAX_STRINGCOLUMN_SIZE;
						}
						sql.Append(String.Format("nvarchar2({0})", columnDefinition.Size));
					}
					break;
				case DataTypeEnum.MEMO:
					sql.Append("memo");
					break;
				case DataTypeEnum.GUID:
					// GUID values are stored as text declared with length 24.
					sql.Append(String.Format("nvarchar2({0})", 24));
					break;
				case DataTypeEnum.ENUMERATION:
					sql.Append("integer");
					break;
				case DataTypeEnum.FLOAT:
					sql.Append("float");
					break;
			}
			if (columnDefinition.NoCase)
			{
				sql.Append(" collate nocase");
			}
		}
		public override DropPrimaryKeyStatementBase CreateDropPrimaryKey()
		{
			return new SQLiteDropPrimaryKeyStatement();
		}
	}
}
