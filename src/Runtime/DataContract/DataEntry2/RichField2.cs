/*
 * Defines five rich field contracts, each pairing a route item base class with a base field and an
 * ErrorElement2 error array. The five differ only in namespace constant, route item base and base
 * field type. In every class GetBaseField returns the stored field as IBaseField, and a null field
 * comes back as null.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	[DataContract(Namespace = Constants.RuntimeNamespace201309)]
	public class RichField2 : RouteItem2, IRichField, IHasErrors2
	{
		[DataMember]
		public BaseField BaseField { get; set; }

		[DataMember]
		public ErrorElement2[] Errors { get; set; }
		public IBaseField GetBaseField()
		{
			return BaseField;
		}
	}

	/// <summary>
	/// RichField3 shares the 201309 namespace with RichField2 but is a separate contract by class
	/// name. It derives from RouteItem3 and uses BaseField2.
	/// </summary>
	[DataContract(Namespace = Constants.RuntimeNamespace201309)]
	public class RichField3 : RouteItem3, IRichField, IHasErrors2
	{
		[DataMember]
		public BaseField2 BaseField { get; set; }

		[DataMember]
		public ErrorElement2[] Errors { get; set; }
		public IBaseField GetBaseField()
		{
			return BaseField;
		}
	}

	[DataContract(Namespace = Constants.RuntimeNamespace201511)]
	public class RichField201511 : RouteItem201511, IRichField, IHasErrors2
	{
		[DataMember]
		public BaseField201511 BaseField { get; set; }

		[DataMember]
		public ErrorElement2[] Errors { get; set; }
		public IBaseField GetBaseField()
		{
			return BaseField;
		}
	}

	[DataContract(Namespace = Constants.RuntimeNamespace201603)]
	public class RichField201603 : RouteItem201603, IRichField, IHasErrors2
	{
		[DataMember]
		public BaseField201603 BaseField { get; set; }

		[DataMember]
		public ErrorElement2[] Errors { get; set; }
		public IBaseField GetBaseField()
		{
			return BaseField;
		}
	}

	/// <summary>
	/// Derives from RouteItem201606, the element type of InterviewPage201606.RouteItems, and
	/// carries a BaseField201606.
	/// </summary>
	[DataContract(Namespace = Constants.RuntimeNamespace201606)]
	public class RichField201606 : RouteItem201606, IRichField, IHasErrors2
	{
		[DataMember]
		public BaseField201606 BaseField { get; set; }

		[DataMember]
		public ErrorElement2[] Errors { get; set; }
		public IBaseField GetBaseField()
		{
			return BaseField;
		}
	}
}
