/*
 * Routes through the record's primary key fields as a flat list held in Fields, mostly without
 * consulting the route settings. Moving forward goes to the first unanswered key field, or to the
 * field just past the current one when every field up to it is answered. Under runtime route
 * status, reaching the end sends navigation back to the first key field with an error that blocks
 * passage. Only the key fields themselves count as allowed; block fields and groups never do.
 */
using System;
using System.Linq;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Runtime.Routing.Parallels 
    {
    internal class RoutePrimaryKeyParallel : PrimaryKeyParallel, IRouteParallel
        {
        /// <summary>
        /// Returns null when the entry is not a RouteDataField; callers index Fields directly, so
        /// the index must lie within 0 to Count - 1.
        /// </summary>
        internal RouteDataField GetRouteField(int index)
            {
            return Fields[index] as RouteDataField;
            }

        internal RoutePrimaryKeyParallel(RouteDataRecord record)
            : base(record)
            {
            }

        #region Implementation of IRouteParallel

        public IRouteDataField FirstField(IRouteSettings routeSettings)
            {
            // Ignores the settings and always returns field 0.
            return GetRouteField(0);
            }

        public IRouteDataField LastField(IRouteSettings routeSettings, bool areRulesExecuted)
            {
            // Ignores both arguments; the last key field sits at Count - 1.
            return GetRouteField(Fields.Count - 1);
            }

        public IRouteDataField NextField(IRouteSettings routeSettings, IRouteDataField current, bool areRulesExecuted)
            {
            IRouteDataField next = GetNextField(routeSettings, current);
            // When no next field is found under runtime route status, this falls back to the first
            // field with an inpassable error, so a field with errors stays reachable even once
            // every key field is answered; if no field has such an error, the null is returned.
            if (routeSettings.ReachabilityRouteInformationSource == RouteInformationSource.RuntimeRouteStatus && next == null)
                {
                int index = -1;
                // The index < 0 test ends the scan at the first field with an error, so with
                // errors at 1 and 3, field 1 is returned.
                for (int i = 0; index < 0 && (i < Fields.Count); i++)
                    {
                    if (FieldHasInpassableError(routeSettings, i))
                        index = i;
                    }
                if (index >= 0)
                    return GetRouteField(index);
                }
            return next;
            }

        internal IRouteDataField GetNextField(IRouteSettings routeSettings, IRouteDataField current)
            {
            // Returns the first empty field at or before current. If all fields up to current are
            // answered, it returns the field right after current, or null when current is the last
            // field. A current that is not a key field yields the first field. With field 0 empty
            // and current 2, i stays 0 and field 0 comes back.
            int index = Fields.IndexOf(current as DataField);
            if (index >= 0)
                {
                int i = 0;
                // Skips leading fields that are asked (hold an answer); with fields 0..2 all asked and
                // current 1, i stops at 2 and field 2 is returned.
                while ((i <= index) && GetRouteField(i).Value.AnswerStatus != AnswerStatus.Empty) { i++; }
                // Here i > index means i equals index + 1, because the loop cannot go past index +
                // 1.
                if (i > index)
                    if (i <= Fields.Count - 1)
                        return GetRouteField(i);
                    else
                        return null;    //at the last field, before primkey actually, but all asked, so there is no field left
                else
                    return GetRouteField(i);
                }
            return FirstField(routeSettings);
            }

        public IRouteDataField PreviousField(IRouteSettings routeSettings, IRouteDataField current, bool areRulesExecuted)
            {
            // At field 0 the same first field is returned, and a field outside the key list leads
            // to the last key field.
            int index = Fields.IndexOf(current as DataField);
            if (index >= 0)
                if (index > 0)
                    return GetRouteField(index - 1);
                else
                    return FirstField(routeSettings);
            else
                return LastField(routeSettings, areRulesExecuted);
            }

        /// <summary>
        /// A missing route field never blocks, and a direct error always does. Failed checks block
        /// only under MustBeSolvedImmediately, and only when FieldErrorCollection.IsError counts
        /// them as errors for these settings.
        /// </summary>
        private bool FieldHasInpassableError(IRouteSettings routeSettings, int index)
            {
            RouteDataField routeField = GetRouteField(index);
            if (routeField == null)
                return false;
            if (routeField.HasDirectError())
                return true;
            Boolean isInpassable = false;
            if (routeSettings.ErrorsReachabilityInfluence == ErrorsReachabilityInfluence.MustBeSolvedImmediately)
                foreach (IFailedCheck failedCheck in routeField.FailedChecks)
                    if (FieldErrorCollection.IsError(failedCheck, routeSettings))
                        return true;
            return isInpassable;
            }

        public bool IsAllowed(IRouteSettings routeSettings, IRouteDataField field, bool areRulesExecuted)
            {
            // Allowed means being one of the key fields; the settings and the rules flag are not
            // used.
            return (Fields.IndexOf(field as DataField) >= 0);
            }

        public bool IsAllowed(IRouteSettings routeSettings, IRouteBlockField field, bool areRulesExecuted)
            {
            // A block field is never part of the key parallel.
            return false;
            }

        public bool IsAllowed(IRouteSettings routeSettings, IRouteGroup group, bool areRulesExecuted)
            {
            // A group is never part of the key parallel.
            return false;
            }

        public IRouteDataField LastField(IRouteSettings routeSettings, bool areRulesExecuted, bool allowLeaveParallel)
        {
        // allowLeaveParallel has no effect here.
        return LastField(routeSettings, areRulesExecuted );
        }

        #endregion
        }
    }
