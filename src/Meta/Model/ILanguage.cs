/*
 * Named language with a settable description and a settable active flag.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ILanguage : INamedMetaObject
	{
		string Description { get; set;}
		bool IsActive { get; set;}
	}
}
