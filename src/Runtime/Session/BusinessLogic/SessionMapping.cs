/*
 * Converts session records between the data-contract ISessionInfo shape and the data-layer
 * SessionInfo classes. Each To method returns null for null input, otherwise creates the target
 * and fills it through one of the two CopyTo overloads, so the field mapping lives only in those
 * two methods. Status travels as the enum name string on a data-layer SessionInfo3 and as a
 * SessionStatus on a contract object that implements IHasStatus; list conversions map item by item
 * and keep the order.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using DataObjects = PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.DataContract.Session;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal static class SessionMapping
    {
        /// <summary>
        /// Although a SessionInfo2 is built here, no status is written, since CopyTo sets Status
        /// only when the target is a SessionInfo3.
        /// </summary>
        internal static DataObjects.SessionInfo ToDataLayerData(this ISessionInfo value)
        {
            if (value == null)
            {
                return null;
            }
            DataObjects.SessionInfo2 result = new DataObjects.SessionInfo2();
            CopyTo(value, result);
            return result;
        }

        /// <summary>
        /// Creation and LastModification are not copied, so the target keeps the values it already
        /// had.
        /// </summary>
        internal static void CopyTo(this ISessionInfo value, DataObjects.SessionInfo2 result)
        {
            result.Content = value.Content;
            result.Id = value.Id;
            result.InstrumentName = value.InstrumentName;
            result.PrimaryKeyValue = value.PrimaryKeyValue;
            result.DataEntryState = value.DataEntryState;

            IHasStatus hasStatus = value as IHasStatus;
            // A source without IHasStatus, or with Unknown, leaves the SessionInfo3 Status
            // untouched; SessionStatus.Closed is stored as the string "Closed".
            if (hasStatus != null && hasStatus.Status != SessionStatus.Unknown)
            {
                DataObjects.SessionInfo3 info = result as DataObjects.SessionInfo3;
                if (info != null)
                {
                    info.Status = Enum.GetName(typeof(SessionStatus), hasStatus.Status);
                }
            }
        }

        internal static DataObjects.SessionInfo3 ToDataLayerData3(this ISessionInfo value)
        {
            if (value == null)
            {
                return null;
            }
            DataObjects.SessionInfo3 result = new DataObjects.SessionInfo3();
            CopyTo(value, result);
            return result;
        }

        internal static SessionInfo ToDataContractData(this DataObjects.SessionInfo value)
        {
            if (value == null)
            {
                return null;
            }
            SessionInfo result = new SessionInfo();
            CopyTo(value, result);
            return result;
        }

        internal static SessionInfo2 ToDataContractData2(this DataObjects.SessionInfo value)
        {
            if (value == null)
            {
                return null;
            }
            SessionInfo2 result = new SessionInfo2();
            CopyTo(value, result);
            return result;
        }

        /// <summary>
        /// Creation, LastModification and DataEntryState are filled only when the source is at
        /// least a SessionInfo2; a plain SessionInfo leaves them unchanged on the target.
        /// </summary>
        internal static void CopyTo(this DataObjects.SessionInfo value, ISessionInfo result)
        {
            result.Content = value.Content;
            result.Id = value.Id;
            result.InstrumentName = value.InstrumentName;
            result.PrimaryKeyValue = value.PrimaryKeyValue;

            if (value is DataObjects.SessionInfo2)
            {
                DataObjects.SessionInfo2 info2 = value as DataObjects.SessionInfo2;
                result.Creation = info2.Creation;
                result.LastModification = info2.LastModification;
                result.DataEntryState = info2.DataEntryState;

                IHasStatus hasStatus = result as IHasStatus;
                if (hasStatus != null)
                {
                    DataObjects.SessionInfo3 info3 = value as DataObjects.SessionInfo3;
                    SessionStatus status;
                    // An empty or unparseable status string leaves the target's Status as it was
                    // instead of throwing; this TryParse overload is case-sensitive, so "closed"
                    // does not match Closed.
                    if (info3 != null && !string.IsNullOrEmpty(info3.Status) && Enum.TryParse(info3.Status, out status))
                    {
                        hasStatus.Status = status;
                    }
                }
            }
        }

        /// <summary>
        /// Each element goes through the single-item mapping, so a null element becomes a null
        /// entry at the same index.
        /// </summary>
        internal static SessionInfo[] ToDataContractData(this List<DataObjects.SessionInfo> value)
        {
            if (value == null)
            {
                return null;
            }
            SessionInfo[] result = new SessionInfo[value.Count];
            for (int i = 0; i < value.Count; i++)
            {
                SessionInfo info = value[i].ToDataContractData();
                result[i] = info;
            }
            return result;
        }

        internal static SessionInfo2[] ToDataContractData2(this List<DataObjects.SessionInfo> value)
        {
            if (value == null)
            {
                return null;
            }
            SessionInfo2[] result = new SessionInfo2[value.Count];
            for (int i = 0; i < value.Count; i++)
            {
                SessionInfo2 info = value[i].ToDataContractData2();
                result[i] = info;
            }
            return result;
        }
    }
}
