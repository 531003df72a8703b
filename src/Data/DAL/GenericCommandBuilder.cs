using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// Summary description for GenericCommandBuilder.
    /// </summary>
    public class GenericCommandBuilder : CommandBuilderBase
    {
        #region getters SQL specific implementations

        /// <summary>
        /// The SupportsRecordStreams status is true. 
        /// </summary>
        public override bool SupportsRecordStreams
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The SupportsCatalogs status is true. 
        /// </summary>
        public override bool SupportsCatalogs
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The SupportsSchemas status is true. 
        /// </summary>
        public override bool SupportsSchemas
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region static members

        /// <summary>
        /// This limit is also reported through MaxIdentifierSize, so changing it affects both the
        /// truncation and any callers that read the property.
        /// </summary>
        const int MAX_IDENTIFIER_SIZE = 126;
        const int MAX_STRINGCOLUMN_SIZE = 1024;
        const int MAX_TABLE_COLUMNS = 1024;
        const string TIME_FORMAT_STRING = "HH:MM:SS";
        const string VERSION_STAMP_FORMAT = "YYYYMMDD HH:MI:SS.fff";
        /// <summary>
        /// The three %s markers are all filled with the same column expression. In SQL Server,
        /// style 112 gives yyyymmdd and style 108 gives hh:mi:ss. Adding 1000 to the milliseconds
        /// and keeping the right three characters pads them to three digits, so 7 ms becomes 1007,
        /// then "007". The result has the form 20240105 13:45:09.007.
        /// </summary>
        const string VERSION_STAMP_SELECT_FORMAT = "CONVERT(CHAR(8), %s, 112)+' ' + CONVERT(CHAR(8), %s, 108)+'.'+RIGHT(CAST(1000+DATEPART(MS,%s) AS CHAR(4)),3)";
        /// <summary>
        /// The stamp text is written back as a quoted literal, so it must keep the same character
        /// layout that the select format produces.
        /// </summary>
        const string VERSION_STAMP_WRITE_FORMAT = "'%s'";
        const string SYSDATESTRING = "GetDate()";
        const string SELECTSYSDATE = "Select GetDate()";
        /// <summary>
        /// This is null rather than an empty string, so callers must check for null before using it
        /// as a comment prefix.
        /// </summary>
        const string COMMENTCHARACTERS = null;
        DatabaseInfo _databaseInfo = new DatabaseInfo();

        /// <summary>
        /// Initializes a new instance (in other words, the object's state) of the <c>GenericCommandBuilder</c> class
        /// </summary>
        protected GenericCommandBuilder() {}
        #endregion

        #region model dependent members

        #region identifiers

        /// <summary>
        /// Create an identifier 
        /// </summary>
        /// <param name="name">the name of the identifier</param>
        /// <returns>the identifier as string</returns>
        public override string CreateIdentifierFromName(string name)
        {
            // Dots and square brackets both become underscores, so "a.b[1]" becomes "a_b_1_". The
            // brackets have to go because identifiers are later wrapped in [ and ].
            string identifier = name.Replace('.', '_');
            identifier = identifier.Replace('[', '_');
            identifier = identifier.Replace(']', '_');
            // A name longer than 126 characters is cut to its first 125 characters. Two long names
            // that share those characters will map to the same identifier.
            if(identifier.Length > MAX_IDENTIFIER_SIZE)
                identifier = identifier.Substring(0, MAX_IDENTIFIER_SIZE - 1);
            return identifier;
        }

        /// <summary>
        /// Gets the maximum size of an identifier
        /// </summary>
        public override int MaxIdentifierSize
        {
            get
            {
                return MAX_IDENTIFIER_SIZE;
            }
        }

        /// <summary>
        /// Gets the maximum size of a string column
        /// </summary>
        public override int MaxStringColumnSize
        {
            get
            {
                return 1024;
            }
        }

        /// <summary>
        /// Gets the maximum number of table columns
        /// </summary>
        public override int MaxTableColumns
        {
            get
            {
                return 1024;
            }
        }

        #endregion// identifiers

        #region dates and times

        /// <summary>
        /// Gets the time format string
        /// </summary>
        public override string TimeFormatString
        {
            get
            {
                return TIME_FORMAT_STRING;
            }
        }

        #endregion// dates and times

        #region versions

        /// <summary>
        /// The SupportsVersioning status is true.
        /// </summary>
        public override bool SupportsVersioning
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the version stamp format
        /// </summary>
        public override string VersionStampFormat
        {
            get
            {
                return VERSION_STAMP_FORMAT;
            }
        }

        /// <summary>
        /// Gets the version stamp select format
        /// </summary>
        public override string VersionStampSelectFormat
        {
            get
            {
                return VERSION_STAMP_SELECT_FORMAT;
            }
        }

        /// <summary>
        /// Gets the version stamp write format
        /// </summary>
        public override string VersionStampWriteFormat
        {
            get
            {
                return VERSION_STAMP_WRITE_FORMAT;
            }
        }

        #endregion// versions

        #endregion// model dependent members


        #region static instances


        /// <summary>
        /// Static instance for Generic 
        /// </summary>
        public static readonly GenericCommandBuilder Value = new GenericCommandBuilder();

        #endregion // static instances

        #region comment chrachters

        /// <summary>
        /// The character used to indicate the start of a comment. 
        /// </summary>
        public override string CommentCharacters
        {
            get
            {
                return COMMENTCHARACTERS;
            }
        }
        #endregion// comment charactaers

        #region Command objects
        
        /// <summary>
        /// Get a new <c>CommandBuilderBase</c> instance. 
        /// </summary>
        public override CommandBuilderBase CommandBuilder
        {
            get
            {
                // This returns a fresh builder on every call, unlike the shared Value instance.
                return new GenericCommandBuilder();
            }     
        }
        #endregion// command objects

        #region SQL statements

        /// <summary>
        /// Construct a new <see cref="PritaNor.Blaise.Data.DAL.SequenceNextValStatementBase">SequenceNextValStatementBase</see> instance. 
        /// </summary>
        public override SequenceNextValStatementBase CreateSequenceNextVal()
        {
            // This dialect has no sequences, so any caller asking for a next-value statement gets
            // NotSupportedException.
            throw new NotSupportedException();
        }

        #endregion // SQLStatments

        #region Sql Grouping Statements

        /// <summary>
        /// <c>BEGIN</c>
        /// </summary>
        public override string SQLGroupBegin
        {
            get
            {
                // The trailing space lets the statement text follow directly without a separator.
                return "BEGIN ";
            }
        }

        /// <summary>
        /// <c>END</c>
        /// </summary>
        public override string SQLGroupEnd
        {
            get
            {
                // The trailing space matches SQLGroupBegin, so grouped blocks can be joined by
                // plain concatenation.
                return "END ";
            }
        }


        /// <summary>
        /// This is <c>true</c> if the SQLStatement uses grouping. 
        /// </summary>
        public override bool SQLGrouping
        {
            get
            {
                return true;
            }
        }

        #endregion //Sql Grouping Statements

        #region SQL specific strings
        /// <summary>
        /// Gets the <c>Select getdate()</c> string 
        /// </summary>
        public override string SelectSysdate
        {
            get
            {
                return SELECTSYSDATE;
            }
        }

        /// <summary>
        /// Gets the <c>SysdateString getdate()</c>  string.
        /// </summary>
        public override string SysdateString
        {
            get
            {
                return SYSDATESTRING;
            }
        }
        #endregion//SQL specific strings

        #region helpers

        #region sqltext generation
        /// <summary>
        /// Append a in parameter within an SQLStatement to a <see cref="StringBuilder"/> and a <see cref="IDbCommand"/>
        /// </summary>
        /// <param name="command">the <see cref="IDbCommand"/> for the SQLStatement</param>
        /// <param name="sql">the <see cref="StringBuilder"/> that holds the SQLStatement</param>
        /// <param name="constant">the <see cref="Constant"/> to be appended</param>
        protected override void Append(IDbCommand command, StringBuilder sql, Constant constant)
        {
            string parameterName = "@" + constant.Name;
            // Prepending "@" to a null or empty name leaves just "@". In that case a positional
            // name is built from the current parameter count, before this parameter is added. For
            // example, with two parameters already present, the name becomes "@par2".
            if (parameterName.Length == 1)
                parameterName = "@par" + command.Parameters.Count.ToString();
            sql.Append(parameterName);
            // The name appended to the SQL text and the name given to the SqlParameter must be the
            // same string, or the placeholder will not bind.
            command.Parameters.Add(new SqlParameter(parameterName, constant.Value));
        }

        /// <summary>
        ///  Append a parameter within an SQLStatement to a sql StringBuilder and a dotnet IDbCommand
        /// </summary>
        /// <param name="command">the dotnet IDbCommand for the SQLStatement</param>
        /// <param name="sql">the dotnet StringBuilder that holds the SQLStatement</param>
        /// <param name="parameter">the in or out parameter to be appended</param>
        protected override void Append(IDbCommand command, StringBuilder sql, Parameter parameter)
        {
            string parameterName = "@" + parameter.Name;
            // This uses the same naming rule as the constant overload, so named and positional
            // parameters can be mixed in one command.
            if (parameterName.Length == 1)
                parameterName = "@par" + command.Parameters.Count.ToString();
            sql.Append(parameterName);
            // Only the DbType is given here, with no value, so the caller has to set the value or
            // direction before the command runs.
            command.Parameters.Add(new SqlParameter(parameterName, parameter.DbType));
        }

        /// <summary>
        /// Append an identifier within an SQLStatement to a sql StringBuilder and a dotnet IDbCommand
        /// </summary>
        /// <param name="command">the dotnet IDbCommand for the SQLStatement</param>
        /// <param name="sql">the dotnet StringBuilder that holds the SQLStatement</param>
        /// <param name="identifier">the identifier to be appended</param>
        protected override void Append(IDbCommand command, StringBuilder sql, Identifier identifier)
        {
            // The identifier text is wrapped in brackets with nothing escaped, so a ] inside it
            // would end the quoting early.
            sql.Append("[");
            sql.Append(identifier.ToString());
            sql.Append("]");
        }

        /// <summary>
        /// Append a column definition within an SQLStatement to a sql StringBuilder and a dotnet IDbCommand. <br/>
        /// If the data type is unsupported, nothing  will get appended. 
        /// </summary>
        /// <param name="command">the dotnet IDbCommand for the SQLStatement</param>
        /// <param name="sql">the dotnet StringBuilder that holds the SQLStatement</param>
        /// <param name="columnDefinition">the column definition to be appended</param>
        protected override void Append(IDbCommand command, StringBuilder sql, ColumnDefinition columnDefinition)
        {
            //identifier
            sql.Append(" ");
            //Data type
            switch (columnDefinition.DataType)
            {
                // This is an auto-increment key that starts at 1 and steps by 1.
                case DataTypeEnum.IDENTIFIER:
                    sql.Append("bigint identity (1,1)"); break;
                case DataTypeEnum.INT:
                    // A declared size above 7 maps to bigint, so a size of 8 gives bigint and a
                    // size of 7 gives int.
                    if (columnDefinition.Size > 7)
                        sql.Append("bigint");
                    else
                        sql.Append("int");
                    break;
                case DataTypeEnum.BIGINT:
                    sql.Append("bigint"); break;
                case DataTypeEnum.TINYINT:
                    sql.Append("tinyint"); break;
                // DATE and TIME both map to datetime, so the distinction between them is not kept
                // in the column type.
                case DataTypeEnum.DATE:
                    sql.Append("datetime");break;
                case DataTypeEnum.TIME:
                    sql.Append("datetime");break;
                case DataTypeEnum.BLOB:
                    sql.Append("image"); break;
                case DataTypeEnum.STRING:
                    // Sizes up to 1024 get a fixed nvarchar length, and anything larger becomes
                    // nvarchar(max). For example, 1024 gives nvarchar(1024) and 1025 gives
                    // nvarchar(max).
                    if (columnDefinition.Size > MAX_STRINGCOLUMN_SIZE)
                        sql.Append("nvarchar(max)");
                    else
                        sql.Append(string.Format("nvarchar({0})",columnDefinition.Size));
                    break;
                case DataTypeEnum.MEMO:
                    sql.Append("nvarchar(max)"); break;
                case DataTypeEnum.GUID:
                    // A GUID is stored as text with a fixed width of 24 characters.
                    sql.Append(string.Format("nvarchar({0})",24)); break;
                case DataTypeEnum.ENUMERATION:
                    sql.Append("int");break;
                case DataTypeEnum.FLOAT:
                    sql.Append("float");break;
                case DataTypeEnum.BOOLEAN:
                    sql.Append("bit");break;
                case DataTypeEnum.DATETIME:
                    sql.Append("datetime");break;
                // This type appends nothing after the leading space, so the caller gets a column
                // with no type text.
                case DataTypeEnum.UNKNOWN:
                    break;
            }
        }
        #endregion// sqltext

        #endregion // helpers




    }
}
