/*
 * A route item that carries a BaseField and its ErrorElement errors as a 201303 contract.
 * GetBaseField returns the stored field through IBaseField, including when it is null.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	[DataContract(Namespace = Constants.RuntimeNamespace201303)]
	public class RichField : RouteItem, IRichField
	{
	[DataMember]
	public BaseField BaseField { get; set; }

	[DataMember]
	public ErrorElement[] Errors { get; set; }
	public IBaseField GetBaseField()
	{
		return BaseField;
	}
	}
}
