/*
 * Wraps calls to the remote session service for one server park and one set of credentials,
 * creating a new client proxy for every call. Each method reads the server's version from the
 * proxy factory and picks a contract from it: the instrument-aware June2015 calls when the version
 * is June2015 and an instrument id is given, the newer numbered calls when the version is known,
 * and the March2013 calls otherwise. No state is kept between calls beyond the constructor
 * settings.
 */
using System;

using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Runtime.Session.ClientProxy;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	/// <summary>
	/// Helper class for session actions
	/// </summary>
	internal class SessionLogic
	{
		string _serverPark;
		bool _disallowLocalServices;
		string _userName;
		string _password;

		internal SessionLogic(string serverPark, bool disallowLocalServices, string userName, string password)
		{
			_serverPark = serverPark;
			_disallowLocalServices = disallowLocalServices;
			_userName = userName;
			_password = password;
		}

		private ISessionService CreateSessionServiceClientProxy()
		{
			// The inverse of _disallowLocalServices is passed, so local services are allowed
			// unless the constructor was told to forbid them.
			return ProxyManager.CreateSessionServiceClientProxy(_serverPark, true, !_disallowLocalServices, _userName, _password);
		}

		private ISessionService CreateSessionServiceClientProxy(out SessionServerVersion version)
		{
			return ProxyManager.CreateSessionServiceClientProxy(_serverPark, out version, true, !_disallowLocalServices, _userName, _password);
		}

		/// <summary>
		/// Always goes through the March2013 contract, whatever the server version, and returns the
		/// session id the service assigns.
		/// </summary>
		public Guid AddSession(string instrumentName, string primaryKeyValue)
		{
			SessionInfo session = new SessionInfo();
			session.InstrumentName = instrumentName;
			session.PrimaryKeyValue = primaryKeyValue;
			return ((ISessionServiceMarch2013)CreateSessionServiceClientProxy()).AddSession(instrumentName, primaryKeyValue);
		}

		public void UpdateInfo(ISessionInfo data)
		{
			SessionServerVersion version;
			var proxy = CreateSessionServiceClientProxy(out version);
			// The newer UpdateInfo2 path is taken only when the version is known and the caller
			// passed a SessionInfo2, and the status is forced to Active before sending.
			if (version != SessionServerVersion.Unknown && data is SessionInfo2)
			{
				var sessioninfo = data as SessionInfo2;
				sessioninfo.Status = SessionStatus.Active;
				((ISessionServiceJune2015)proxy).UpdateInfo2(sessioninfo);
			}
			else
			{
				var sessioninfo = data as SessionInfo;
				// Any other ISessionInfo implementation is copied field by field into a
				// SessionInfo because the March2013 call takes that type; with null input
				// sessioninfo stays null and nothing is sent.
				if ((sessioninfo == null) && (data != null))
				{
					sessioninfo = new SessionInfo
					{
						Content = data.Content,
						Creation = data.Creation,
						DataEntryState = data.DataEntryState,
						Id = data.Id,
						InstrumentName = data.InstrumentName,
						LastModification = data.LastModification,
						PrimaryKeyValue = data.PrimaryKeyValue
					};
				}
				if (sessioninfo != null)
					((ISessionServiceMarch2013)proxy).UpdateInfo(sessioninfo);
			}
		}

		/// <summary>
		/// Changes only the object passed in; the service sees the new key only when this object is
		/// later sent through UpdateInfo.
		/// </summary>
		public void SetKeyValue(ISessionInfo session, string keyValue)
		{
			session.PrimaryKeyValue = keyValue;
		}

		public void Remove(Guid sessionId, string instrumentId)
		{
			SessionServerVersion version;
			ISessionService proxy = CreateSessionServiceClientProxy(out version);
			// Example: a June2015 server with instrumentId "" still falls through to the March2013
			// Remove, which identifies the session by id alone.
			if (version == SessionServerVersion.June2015 && !string.IsNullOrEmpty(instrumentId))
				proxy.Remove2(sessionId, instrumentId);
			else
				((ISessionServiceMarch2013)proxy).Remove(sessionId);
		}

		public ISessionInfo GetInfoById(Guid sessionId, string instrumentId)
		{
			ISessionInfo info = null;
			SessionServerVersion version;
			ISessionService proxy = CreateSessionServiceClientProxy(out version);
			// Three paths: June2015 with an instrument id uses GetInfoById3, any other known
			// version uses GetInfoById2, and an unknown version uses the March2013 call.
			if (version != SessionServerVersion.Unknown)
			{
				if (version == SessionServerVersion.June2015 && !string.IsNullOrEmpty(instrumentId))
					info = proxy.GetInfoById3(sessionId, instrumentId);
				else
					info = ((ISessionServiceJune2015)proxy).GetInfoById2(sessionId);
			}
			else
				info = ((ISessionServiceMarch2013)proxy).GetInfoById(sessionId);
			return info;
		}

		public ISessionInfo GetInfoByKeyValue(string instrumentName, string primaryKeyValue)
		{
			ISessionInfo info = null;
			if (info == null)
			{
				SessionServerVersion version;
				ISessionService proxy = CreateSessionServiceClientProxy(out version);
				// A known version selects GetInfoByKeyValue2; the same instrument name and key
				// value are passed on either path.
				if (version != SessionServerVersion.Unknown)
					info = ((ISessionServiceJune2015)proxy).GetInfoByKeyValue2(instrumentName, primaryKeyValue);
				else
					info = ((ISessionServiceMarch2013)proxy).GetInfoByKeyValue(instrumentName, primaryKeyValue);
			}
			return info;
		}

		public void CloseSession(Guid sessionId, string instrumentId)
		{
			SessionServerVersion version;
			ISessionService proxy = CreateSessionServiceClientProxy(out version);
			// On the June2015 path the status Closed is sent explicitly together with the
			// instrument id.
			if (version == SessionServerVersion.June2015 && !string.IsNullOrEmpty(instrumentId))
				proxy.CloseSession3(sessionId, SessionStatus.Closed, instrumentId);
			else
				((ISessionServiceMarch2013)proxy).CloseSession(sessionId);
		}

		public void RemoveInstrument(string instrumentName)
		{
			ISessionService proxy = CreateSessionServiceClientProxy();
			((ISessionServiceMarch2013)proxy).RemoveInstrument(instrumentName);
		}
	}
}
