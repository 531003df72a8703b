using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	/// <summary>
	/// Serialized by name; Server is the default value, though parks set Local.
	/// </summary>
	[DataContract(Namespace = "http://schemas.surveydeploy.example/deploy/2016/03")]
	public enum AuditTrailMode
	{
		[EnumMember]
		Server,
		[EnumMember]
		Local,
		// The app (Runtime.AndroidConversion) has not chosen one for the survey yet
		NotSelected
	}
}
