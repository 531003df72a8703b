/*
 * Pairs an ErrorElement with a RichText as a 201303 contract. Both properties lack an access
 * modifier and so are private, yet DataMember still gets them serialized.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	[DataContract(Namespace = Constants.RuntimeNamespace201303)]
	public class RichErrorElement
	{
		[DataMember]
		ErrorElement ErrorElement { get; set; }

		[DataMember]
		RichText RichText { get; set; }
	}
}
