using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Transactions;
using Mono.Data.Sqlite;

namespace PritaNor.Blaise.Data.DAL
{
	/// <summary>
	/// Connection to a SQLite file through the Mono.Data.Sqlite provider, with the SQLite dialect
	/// and the schema tables in the layout of ConnectionBase.CreateDefaultSchemaDataTable.
	/// </summary>
	public class SQLiteConnection : ConnectionBase
	{
		/// <summary>
		/// With syncWithFileSystem every write waits until the file system has it
		/// (synchronous=full); without it SQLite does not wait (synchronous=off).
		/// </summary>
		public SQLiteConnection(string connectionString, bool syncWithFileSystem = false)
		{
			SqliteConnectionStringBuilder csb = new SqliteConnectionStringBuilder(connectionString);
			csb.SyncMode = syncWithFileSystem ? SynchronizationModes.Full : SynchronizationModes.Off;
			Connection = new SqliteConnection(csb.ConnectionString);
		}

		/// <summary>
		/// No code here uses ambient transactions, but Mono's net.tcp channels leave one on the
		/// thread that opens them (completed once they close): the provider would enlist in it, so
		/// that writes are rolled back, or refuse to open. The connection opens outside it.
		/// </summary>
		public override void OpenConnection()
		{
			using (new TransactionScope(TransactionScopeOption.Suppress))
			{
				base.OpenConnection();
			}
		}

		public override CommandBuilderBase CommandBuilder
		{
			get { return SQLiteCommandBuilder.Value; }
		}

		public override IDbDataAdapter CreateDataAdapter(IDbCommand cmd)
		{
			return new SqliteDataAdapter((SqliteCommand)cmd);
		}

		public override DataTable ExecuteDataTable(IDbCommand cmd)
		{
			cmd.Connection = Connection;
			cmd.Transaction = Transaction;
			DataTable dtDataTable = new DataTable();
			try
			{
				OpenConnection();
				new SqliteDataAdapter((SqliteCommand)cmd).Fill(dtDataTable);
				CloseConnection();
				return dtDataTable;
			}
			catch (Exception e)
			{
				throw Translate(e, cmd);
			}
		}

		/// <summary>
		/// Restrictions are catalog, schema, table and then column (Columns) or index (Indexes,
		/// IndexColumns); a null entry does not restrict.
		/// </summary>
		public override DataTable GetSchema(SchemaTypeEnum schemaType, string[] restrictionValues = null)
		{
			string tableName = (restrictionValues != null && restrictionValues.Length > 2) ? restrictionValues[2] : null;
			string itemName = (restrictionValues != null && restrictionValues.Length > 3) ? restrictionValues[3] : null;
			DataTable dt = CreateDefaultSchemaDataTable(schemaType);
			if (schemaType == SchemaTypeEnum.Tables)
			{
				dt.Columns.Add("Catalog", typeof(string));
				dt.Columns.Add("Schema", typeof(string));
				dt.Columns.Add("Table", typeof(string));
			}

			IDbCommand cmd = CreateCommand();
			cmd.CommandText = "select name from sqlite_master where type = 'table' and name not like 'sqlite_%'";
			foreach (DataRow table in ExecuteDataTable(cmd).Rows)
			{
				string name = Convert.ToString(table["name"]);
				if (tableName != null && !String.Equals(tableName, name, StringComparison.OrdinalIgnoreCase))
					continue;
				switch (schemaType)
				{
					case SchemaTypeEnum.Tables:
						dt.Rows.Add(null, null, name);
						break;
					case SchemaTypeEnum.Columns:
						foreach (DataRow column in ExecutePragma("table_info", name).Rows)
						{
							string columnName = Convert.ToString(column["name"]);
							if (itemName != null && !String.Equals(itemName, columnName, StringComparison.OrdinalIgnoreCase))
								continue;
							string type = Convert.ToString(column["type"]);
							Match size = Regex.Match(type, @"\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\)");
							dt.Rows.Add(null, null, name, Convert.ToInt32(column["cid"]), columnName, type,
								Convert.ToInt32(column["notnull"]) == 0 ? "YES" : "NO",
								size.Success ? Convert.ToInt32(size.Groups[1].Value) : -1,
								size.Groups[2].Success ? Convert.ToInt32(size.Groups[2].Value) : -1,
								Convert.ToInt32(column["pk"]) > 0 && type.ToLower() == "integer", null);
						}
						break;
					case SchemaTypeEnum.Indexes:
					case SchemaTypeEnum.IndexColumns:
						foreach (DataRow index in ExecutePragma("index_list", name).Rows)
						{
							string indexName = Convert.ToString(index["name"]);
							if (itemName != null && !String.Equals(itemName, indexName, StringComparison.OrdinalIgnoreCase))
								continue;
							bool unique = Convert.ToInt32(index["unique"]) != 0;
							// SQLite names the origin of an index: "pk" for the primary key.
							string indexType = Convert.ToString(index["origin"]) == "pk" ? "PRIMARY" : (unique ? "UNIQUE" : "NONUNIQUE");
							if (schemaType == SchemaTypeEnum.Indexes)
							{
								dt.Rows.Add(null, null, name, indexName, indexType, unique ? "YES" : "NO");
								continue;
							}
							foreach (DataRow column in ExecutePragma("index_info", indexName).Rows)
							{
								dt.Rows.Add(null, null, name, indexName, Convert.ToString(column["name"]), Convert.ToInt32(column["seqno"]), indexType);
							}
						}
						break;
				}
			}
			return dt;
		}

		private DataTable ExecutePragma(string pragma, string name)
		{
			IDbCommand cmd = CreateCommand();
			cmd.CommandText = String.Format("PRAGMA {0}([{1}])", pragma, name);
			return ExecuteDataTable(cmd);
		}

		/// <summary>
		/// Rewrites nvarchar2 column types, as written by older versions, to nvarchar in the
		/// stored table definitions. Returns whether a table was changed. RESET makes this connection
		/// read the changed definitions, which a later ALTER TABLE on it builds on.
		/// </summary>
		public bool RepairNVarchar2Columns()
		{
			bool result = false;
			try
			{
				IDbCommand cmd = CreateCommand();
				cmd.CommandText = "select tbl_name, sql from sqlite_master where type = 'table'";
				foreach (DataRow row in ExecuteDataTable(cmd).Rows)
				{
					string sql = Convert.ToString(row["sql"]);
					if (sql.IndexOf("nvarchar2", StringComparison.OrdinalIgnoreCase) < 0)
						continue;
					IDbCommand update = CreateCommand();
					update.CommandText = "PRAGMA writable_schema=1";
					ExecuteNonQuery(update, false);
					update.CommandText = "update sqlite_master set sql = :sql where tbl_name = :name and type = 'table'";
					update.Parameters.Add(new SqliteParameter("sql", Regex.Replace(sql, "nvarchar2", "nvarchar", RegexOptions.IgnoreCase)));
					update.Parameters.Add(new SqliteParameter("name", row["tbl_name"]));
					ExecuteNonQuery(update, false);
					update.Parameters.Clear();
					update.CommandText = "PRAGMA writable_schema=RESET";
					ExecuteNonQuery(update, false);
					result = true;
				}
			}
			finally
			{
				CloseConnection();
			}
			return result;
		}

		/// <summary>
		/// Closes the file, also when pooling is off and the connection was kept open.
		/// </summary>
		public override void Dispose()
		{
			Connection.Dispose();
		}
	}
}
