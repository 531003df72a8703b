/*
 * Serializable enum of a client's preferred binding; None comes first, so it is the default value
 * 0.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	[DataContract(Namespace = "http://schemas.surveydeploy.example/deploy/2014/12")]
	public enum ClientPreferredBinding
	{
		[EnumMember]
		None,
		[EnumMember]
		Http,
		[EnumMember]
		Https,
		[EnumMember]
		NetTcp
	}
}
