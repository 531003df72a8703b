/*
 * Wraps a cached data-layer session record with a removed flag and a status. When the record is a
 * SessionInfo3 with a non-empty Status string, that string is what Status reads, by parsing the
 * enum name; otherwise the status comes from a private field.
 */
using System;
using SessionInfo = PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects.SessionInfo;
using SessionInfo3 = PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects.SessionInfo3;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using PritaNor.Blaise.Runtime.DataContract.Session;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class StatusSessionInfo
    {
        public StatusSessionInfo(SessionInfo info)
        {
            SessionInfo = info;
            IsRemoved = false;
        }

        public bool IsRemoved { get; set; }

        public bool IsClosed
        {
            get
            {
                switch (Status)
                {
                    case SessionStatus.Closed:
                    case SessionStatus.Completed:
                    case SessionStatus.Incomplete:
                        return true;
                    default:
                        return false;
                }
            }
        }

        private SessionStatus _status;

        public SessionStatus Status
        {
            get
            {
                SessionInfo3 info3 = SessionInfo as SessionInfo3;
                if (info3 != null && !string.IsNullOrEmpty(info3.Status))
                {
                    // A status string that is not a SessionStatus name makes Enum.Parse throw
                    // here.
                    return (SessionStatus)Enum.Parse(typeof(SessionStatus), info3.Status);
                }
                return _status;
            }
            set
            {
                // The field is set too, so the value still reads back if SessionInfo is later
                // replaced by a record that is not a SessionInfo3.
                _status = value;
                SessionInfo3 info3 = SessionInfo as SessionInfo3;
                if (info3 != null)
                {
                    info3.Status = Enum.GetName(typeof(SessionStatus), value);
                }
            }
        }

        public SessionInfo SessionInfo { get; set; }
    }
}
