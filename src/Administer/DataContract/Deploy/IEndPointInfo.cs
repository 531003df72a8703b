/*
 * Describes an endpoint by name, Uri address, server name and port number.
 */
using System;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public interface IEndPointInfo
	{
		string Name { get; set; }
		Uri Address { get; set; }
		string ServerName { get; set; }
		int Port { get; set; }
	}
}
