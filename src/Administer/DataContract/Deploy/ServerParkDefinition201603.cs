/*
 * Holds a server park's settings as a data contract, serialized under the element name
 * ServerParkDefinition so the type's version suffix does not appear in the data. Besides the
 * server list it carries a load balancer, a master address, a run mode, session and audit trail
 * modes, and several boolean flags. The copy constructor accepts any IServerParkDefinition and
 * reads most optional settings only when the source implements the matching IHas interface.
 * Servers always pass through SetServers, so the array holds ServerDefinition3 objects whatever
 * type the source used.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	[DataContract(Name = "ServerParkDefinition", Namespace = "http://schemas.surveydeploy.example/deploy/2016/03")]
	public class ServerParkDefinition201603 : IServerParkDefinition, IHasLoadBalancer, IHasMasterAddress, IHasRunMode, IHasIsPublic, IHasDeleteDataAfterUpload, IHasSessionMode, IHasAuditTrailMode, IHasSyncDataWhenConnected, IHasSyncSurveysWhenConnected
	{
		/// <summary>
		/// Starts from an empty server array, so GetServers on a new instance yields an empty
		/// sequence rather than null. Both modes start at Local and the three flags at false, while
		/// RunMode keeps its default, ThinClient.
		/// </summary>
		public ServerParkDefinition201603()
		{
			Servers = new ServerDefinition3[0];
			SessionMode = SessionMode.Local;
			AuditTrailMode = AuditTrailMode.Local;
			DeleteDataAfterUpload = false;
			SyncDataWhenConnected = false;
			SyncSurveysWhenConnected = false;
		}

		/// <summary>
		/// clone must not be null, because its members are read at once. This constructor does not
		/// call the parameterless one, and it never reads the two sync flags, so they stay false;
		/// IsPublic stays false and RunMode stays ThinClient when the source lacks those
		/// interfaces.
		/// </summary>
		public ServerParkDefinition201603(IServerParkDefinition clone)
		{
			this.Name = clone.Name;
			SetServers(clone.GetServers());
			this.Location = clone.Location;
			this.WebsiteName = clone.WebsiteName;
			if (clone is IHasLoadBalancer)
			{
				this.LoadBalancer = (clone as IHasLoadBalancer).LoadBalancer;
			}
			if (clone is IHasMasterAddress)
			{
				this.MasterAddress = (clone as IHasMasterAddress).MasterAddress;
			}
			if (clone is IHasRunMode)
			{
				this.RunMode = (clone as IHasRunMode).RunMode;
			}
			if (clone is IHasIsPublic)
			{
				this.IsPublic = (clone as IHasIsPublic).IsPublic;
			}
			// Unlike the load balancer or run mode, the audit trail and session modes fall back
			// explicitly to Local when the source lacks them, which matches the parameterless
			// constructor rather than the enum default, Server.
			if (clone is IHasAuditTrailMode)
			{
				this.AuditTrailMode = (clone as IHasAuditTrailMode).AuditTrailMode;
			}
			else
			{
				AuditTrailMode = AuditTrailMode.Local;
			}
			if (clone is IHasSessionMode)
			{
				this.SessionMode = (clone as IHasSessionMode).SessionMode;
			}
			else
			{
				this.SessionMode = SessionMode.Local;
			}
			if (clone is IHasDeleteDataAfterUpload)
			{
				this.DeleteDataAfterUpload = (clone as IHasDeleteDataAfterUpload).DeleteDataAfterUpload;
			}
		}
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public ServerDefinition3[] Servers { get; set; }
		[DataMember]
		public string Location { get; set; }
		[DataMember]
		public string WebsiteName { get; set; }
		[DataMember]
		public string LoadBalancer { get; set; }
		[DataMember]
		public string MasterAddress { get; set; }
		[DataMember]
		public RunMode RunMode { get; set; }
		/// <summary>
		/// Returns the Servers array as it is, so a caller that assigns null to Servers directly
		/// gets null here.
		/// </summary>
		public IEnumerable<IServerDefinition> GetServers()
		{
			return Servers;
		}

		/// <summary>
		/// A null sequence becomes an empty array, so Servers is non-null after this call.
		/// Otherwise each entry is wrapped in a new ServerDefinition3 built from it; for example,
		/// three servers of any IServerDefinition type give a ServerDefinition3[3] in the same
		/// order.
		/// </summary>
		public void SetServers(IEnumerable<IServerDefinition> servers)
		{
			if (servers != null)
			{
				Servers = servers.Select(x => new ServerDefinition3(x)).ToArray();
			}
			else
			{
				Servers = new ServerDefinition3[0];
			}
		}
		[DataMember]
		public bool IsPublic { get; set; }
		[DataMember]
		public SessionMode SessionMode { get; set; }
		[DataMember]
		public AuditTrailMode AuditTrailMode { get; set; }
		[DataMember]
		public bool DeleteDataAfterUpload { get; set; }
		[DataMember]
		public bool SyncSurveysWhenConnected { get; set; }
		[DataMember]
		public bool SyncDataWhenConnected { get; set; }
	}
}
