/*
 * Serializable enum of client kinds; each of its four values carries EnumMember, so every one can
 * be serialized.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	[DataContract(Namespace = "http://schemas.surveydeploy.example/deploy/2014/12")]
	public enum ClientType
	{
		[EnumMember]
		Web,
		[EnumMember]
		WPF,
		[EnumMember]
		iOS,
		[EnumMember]
		Android
	}
}
