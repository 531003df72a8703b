using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	/// <summary>
	/// ThinClient is the first member, so it is the default for an unset RunMode.
	/// </summary>
	[DataContract(Namespace = "http://schemas.surveydeploy.example/deploy/2014/09")]
	public enum RunMode
	{
		[EnumMember]
		ThinClient,
		[EnumMember]
		ThickClient,
		[EnumMember]
		ThickClientWithFallback,
		[EnumMember]
		Disconnected,
		// the data service runs in this process (Runtime.DataEntry.BusinessLogic's ProxyManager)
		[EnumMember]
		URL,
		// The run modes the Android app (Runtime.AndroidConversion, Runtime.DepAndroid2) picks its client logic and server park file by;
		// Remote is ThinClient (AdminLogic: "ThinClient;//ClientType.Remote")
		Direct,
		NotSelected,
		OnDemand,
		OnDemandData,
		LocalMaster,
		LocalRuntime,
		LocalTraining,
		SelfAdministered,
		API,
		CatiScript
	}
}
