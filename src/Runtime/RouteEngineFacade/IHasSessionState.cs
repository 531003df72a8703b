/*
 * Contract for reading and writing per-session user state and the primary key value, plus the
 * session timeout and expiry notification.
 */
using System;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
  public interface IHasSessionState
  {
    object GetUserState(string sessionID);
    string GetPrimaryKeyValue(string sessionID);
    void SetUserState(string sessionID, object value);
    int GetSessionTimeOut();
    event EventHandler<SessionExpiredEventArgs> OnSessionIsExpired;
  }
}
