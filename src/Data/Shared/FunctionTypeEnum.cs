/*
 * Function kinds a ColumnInfo can carry; None is the default.
 */
namespace PritaNor.Blaise.Data.Shared
{
	public enum FunctionTypeEnum
	{
		None,
		Status,
		CodeName,
		Sum,
		Max,
		Min,
		StdDev,
		Count
	}
}
