/*
 * Settable file path and local file name for a main context.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IMainContext
	{
		string FilePath { get; set;}
		string LocalFileName { get; set;}
	}
}
