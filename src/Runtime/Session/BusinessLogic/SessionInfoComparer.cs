/*
 * Orders session records by primary key value, placing records with a null or empty key before all
 * others, so SessionLogic can keep a result list sorted and find insert positions with
 * BinarySearch.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class SessionInfoComparer : System.Collections.Generic.Comparer<SessionInfo>
    {
        internal static SessionInfoComparer Instance = new SessionInfoComparer();

        public override int Compare(SessionInfo x, SessionInfo y)
        {
            if (string.IsNullOrEmpty(x.PrimaryKeyValue))
            {
                if (string.IsNullOrEmpty(y.PrimaryKeyValue))
                {
                    return 0;
                }
                // x < y
                return -1;
            }
            if (string.IsNullOrEmpty(y.PrimaryKeyValue))
            {
                // x > y
                return 1;
            }
            // With both keys non-empty this is a culture-sensitive string comparison: "A10"
            // against "A9" is negative, because characters are compared in turn.
            return x.PrimaryKeyValue.CompareTo(y.PrimaryKeyValue);
        }
    }
}
