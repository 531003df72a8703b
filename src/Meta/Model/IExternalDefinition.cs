/*
 * File-backed definition naming an external data model, its field names, file type, delimiter and
 * separator, a dynamic flag, and read-only local and derived file names.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IExternalDefinition : IMetaDefinition, IFileReference
	{
		string DataModelName { get; set;}
		INameExpressionCollection FieldNames { get;}
		string FileType { get; set;}
		string Delimiter { get; set;}
		string Separator { get; set;}
		bool IsDynamic { get; set;}
		string LocalFileName { get;}
		string DerivedFileName { get;}
	}
}
