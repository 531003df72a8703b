/*
 * Name list of classification items read by position, with a second IndexOf that searches by
 * integer code instead of by name.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseClassificationItemCollection : IBaseNameList
	{
		IBaseClassificationItem GetClassificationItem (int index);
		int IndexOf (int code);
	}
}
