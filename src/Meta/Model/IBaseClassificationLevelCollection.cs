/*
 * Name list whose entries are classification levels fetched by index.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseClassificationLevelCollection : IBaseNameList
	{
		IBaseClassificationLevel GetLevel (int index);
	}
}
