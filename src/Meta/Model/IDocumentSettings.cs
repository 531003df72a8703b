/*
 * Output options for writing meta documents: node ids, derived info, route path info, indentation
 * and text encoding.
 */
namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IDocumentSettings
	{
		bool IncludeNodeId { get; set;}
		bool IncludeDerivedInfo { get; set;}
		bool Indent { get; set;}
		System.Text.Encoding Encoding { get; set;}
		bool IncludeRoutePathInfo { get; set;}
	}
}
