/*
 * Involved-fields control at page level for the 201606 contract. It adds only a serialized kind,
 * and the empty setter keeps that kind PageInvolvedFieldsControl after deserialization.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	[DataContract(Namespace = DataEntry.DataNamespace201606)]
	public class PageInvolvedFieldsControl201606 : BaseInvolvedFieldsControl201606, IPageInvolvedFieldsControl
	{
		[DataMember]
		public override ControlKind201606 Kind
		{
			get { return ControlKind201606.PageInvolvedFieldsControl; }
			set {  }
		}
	}
}
