/*
 * Column description that SchemaTable stores and searches by ColumnName, FieldName, ColumnType and
 * FunctionType.
 */
namespace PritaNor.Blaise.Data.Shared
{
	public class ColumnInfo
	{
		public string ColumnName; // alias or name
		public string FieldName; // name
		public ColumnTypeEnum ColumnType;

		public string GroupFunction;
		public FunctionTypeEnum FunctionType;
	}
}
