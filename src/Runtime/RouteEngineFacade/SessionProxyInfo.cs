/*
 * Pairs a session service proxy with the server version read once in the constructor. If asking
 * for the version throws, the error is swallowed and the version stays Unknown, so SupportsStatus
 * is false.
 */
using System;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Runtime.Session.ClientProxy;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	public class SessionProxyInfo
	{
		private ISessionService _proxy;
		private SessionServerVersion _version;

		public SessionProxyInfo(ISessionService proxy)
		{
			_proxy = proxy;
			_version = SessionServerVersion.Unknown;
			try
			{
				VersionResponse v = ((ISessionServiceJune2015)proxy).GetVersionResponse();
				_version = VersionHelper.GetServerVersion(v);
			}
			catch { }
		}

		public ISessionService Proxy { get { return _proxy; } }

		public bool SupportsStatus
		{
			get { return Version != SessionServerVersion.Unknown; }
		}

		public SessionServerVersion Version { get { return _version; } }
	}
}
