/*
 * Same pairing as RichErrorElement, but with RichText2 and the 201309 namespace. Its properties
 * are private as well and are still serialized because they carry DataMember.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	[DataContract(Namespace = Constants.RuntimeNamespace201309)]
	public class RichErrorElement2
	{
		[DataMember]
		ErrorElement ErrorElement { get; set; }

		[DataMember]
		RichText2 RichText { get; set; }
	}
}
