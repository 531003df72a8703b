/*
 * Serializable enum with two values, Internal and External, both marked for data contract
 * serialization.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	[DataContract(Namespace = "http://schemas.surveydeploy.example/deploy/2014/12")]
	public enum ClientLocation
	{
		[EnumMember]
		Internal,
		[EnumMember]
		External
	}
}
