/*
 * Adds nothing to BasePageResponse and only gives it a concrete contract in the 201303 namespace.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	[DataContract(Namespace = Constants.RuntimeNamespace201303)]
    public class PageResponse : BasePageResponse {}
}
