/*
 * Named, list-like collection of special answer settings that adds an Add overload taking a name
 * and returning a setting.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseSpecialAnswerSettingCollection : INamedList<ISpecialAnswerSetting>, System.Collections.Generic.IList<ISpecialAnswerSetting>, System.Collections.Generic.ICollection<ISpecialAnswerSetting>, System.Collections.Generic.IEnumerable<ISpecialAnswerSetting>
	{
		ISpecialAnswerSetting Add(string name);
	}
}
