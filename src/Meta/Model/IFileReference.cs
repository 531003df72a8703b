/*
 * Named meta object pointing at a settable file name.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IFileReference : INamedMetaObject
	{
		string FileName { get; set;}
	}
}
