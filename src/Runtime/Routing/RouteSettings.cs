/*
 * Holds routing behaviour on top of the check settings: the route filter, how errors affect
 * reachability, the route information sources and a session timeout. The constructor picks
 * defaults from the data entry behaviour. Each getter prefers CurrentDataEntrySettings when
 * present, and the public setters go through private setters that store a value only when it
 * differs from the current getter result. The filter and the error influence are written to and
 * read back from XML attributes.
 */
using System;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Data.DataStructure;
using System.Xml;

namespace PritaNor.Blaise.Runtime.Routing
{
    /// <summary>
    /// RoutePrimaryKeyParallel reads ErrorsReachabilityInfluence and the reachability source from
    /// this to decide whether errors block forward movement.
    /// </summary>
    public interface IRouteSettings : ICheckSettings 
        {
        RouteFilter RouteFilter { get; }
        ErrorsReachabilityInfluence ErrorsReachabilityInfluence { get; }
        int SessionTimeout { get; }
        }

    public class RouteSettings : CheckSettings, IRouteSettings
        {
        /// <summary>
        /// Backing values, which the getters use only while CurrentDataEntrySettings is null.
        /// </summary>
        private ErrorsReachabilityInfluence _errorsReachabilityInfluence;
        private RouteFilter _routeFilter;

        /// <summary>
        /// Attribute names shared by WriteXmlAttributes and ReadXmlAttributes.
        /// </summary>
        private const string xmlRouteFilter = "RouteFilter";
        private const string xmlErrorsReachabilityInfluence = "ErrorsReachabilityInfluence";

        /// <summary>
        /// Sets the filter to Ask, then applies the behaviour defaults; any behaviour other than
        /// free or strict interviewing gets the editing defaults. The private setters are called
        /// here with false for the custom-behaviour flag, whereas the public setters pass true.
        /// </summary>
        internal RouteSettings(RouteDataRecord record, DataEntryBehaviour dataEntryBehaviour)
            : base(record)
            {
            // The change check compares against the RouteFilter getter, so when
            // CurrentDataEntrySettings is set the comparison uses its value, and an equal value
            // leaves _routeFilter untouched.
            SetRouteFilter(RouteFilter.Ask,  false);
            switch (dataEntryBehaviour)
                {
                case DataEntryBehaviour.FreeInterviewing:
                    SetDefaultFreeInterviewingValues();
                    break;
                case DataEntryBehaviour.StrictInterviewing:
                    SetDefaultStrictInterviewingValues();
                    break;
                default:
                    SetDefaultEditingValues();
                    break;
                }
            }

        /// <summary>
        /// Constructor for disconnected mode.
        /// </summary>
        internal RouteSettings(RouteDataRecord record) : this(record, DataEntryBehaviour.StrictInterviewing) { }

        /// <summary>
        /// Reads from CurrentDataEntrySettings when set, so a value assigned here is only seen
        /// while that is null.
        /// </summary>
        public RouteFilter RouteFilter
        {
            get
            {
                if (CurrentDataEntrySettings != null)
                    return CurrentDataEntrySettings.RouteFilter;
                else
                    return _routeFilter;
            }
            set { SetRouteFilter(value, true); }
        }

        /// <summary>
        /// Writes the getter results, which come from CurrentDataEntrySettings when present; the
        /// filter is written as an integer and the error influence as its enum name.
        /// </summary>
        protected internal override void WriteXmlAttributes(XmlWriter writer)
            {
            base.WriteXmlAttributes(writer);

            writer.WriteAttributeString(xmlRouteFilter, XmlConvert.ToString((int)RouteFilter));
            writer.WriteAttributeString(xmlErrorsReachabilityInfluence, Enum.GetName(typeof(ErrorsReachabilityInfluence), ErrorsReachabilityInfluence));
            }

        /// <summary>
        /// Stores straight into the backing fields and skips the change check. A missing attribute
        /// makes XmlConvert.ToInt32 or Enum.Parse throw, and the influence must be a defined enum
        /// name, as WriteXmlAttributes produces.
        /// </summary>
        protected internal override void ReadXmlAttributes(XmlReader reader)
            {
            base.ReadXmlAttributes(reader);

            _routeFilter = (RouteFilter)XmlConvert.ToInt32(reader.GetAttribute(xmlRouteFilter));
            _errorsReachabilityInfluence = (ErrorsReachabilityInfluence)Enum.Parse(typeof(ErrorsReachabilityInfluence), reader.GetAttribute(xmlErrorsReachabilityInfluence));
            }

        private void SetRouteFilter(RouteFilter value, bool setCustomBehaviour)
            {
            if (value != RouteFilter)
                {
                _routeFilter = value;
                SetCustomDataEntryBehaviourIfNeeded(setCustomBehaviour);
                }
            }

        /// <summary>
        /// Uses the same precedence as RouteFilter: CurrentDataEntrySettings first, then the
        /// backing field.
        /// </summary>
        public ErrorsReachabilityInfluence ErrorsReachabilityInfluence
            {
            get
                {
                if (CurrentDataEntrySettings != null)
                    return CurrentDataEntrySettings.ErrorsReachabilityInfluence;
                else
                    return _errorsReachabilityInfluence;
                }
            set { SetErrorsReachabilityInfluence(value, true); }
            }

        private void SetErrorsReachabilityInfluence(ErrorsReachabilityInfluence value, bool setCustomBehaviour)
            {
            if (value != ErrorsReachabilityInfluence)
                {
                _errorsReachabilityInfluence = value;
                SetCustomDataEntryBehaviourIfNeeded(setCustomBehaviour);
                }
            }

        /// <summary>
        /// The getter comes from the base class; the setter runs the custom-behaviour step before
        /// storing the value, the reverse of the order in the other setters.
        /// </summary>
        public override RouteInformationSource ReachabilityRouteInformationSource
            {
            get { return base.ReachabilityRouteInformationSource; }
            set { SetRouteStatusReachabilityInfluence(value, true); }
            }

        private void SetRouteStatusReachabilityInfluence(RouteInformationSource value, bool setCustomBehaviour)
            {
            if (value != ReachabilityRouteInformationSource)
                {
                SetCustomDataEntryBehaviourIfNeeded(setCustomBehaviour);
                base.ReachabilityRouteInformationSource = value;
                }
            }
        
        /// <summary>
        /// Read-only, and 0 whenever CurrentDataEntrySettings is null.
        /// </summary>
        public int SessionTimeout
            {
            get
                {
                if (CurrentDataEntrySettings != null)
                    return CurrentDataEntrySettings.SessionTimeout;
                else 
                    return 0;
                }
            }

        /// <summary>
        /// Strict interviewing makes errors MustBeSolvedImmediately, which RoutePrimaryKeyParallel
        /// uses to treat failed checks as blocking.
        /// </summary>
        private void SetDefaultStrictInterviewingValues()
            {
            SetErrorsReachabilityInfluence(ErrorsReachabilityInfluence.MustBeSolvedImmediately, false);
            SetDefaultInterviewingValues();
            }

        private void SetDefaultFreeInterviewingValues()
            {
            // Free interviewing: errors do not affect reachability.
            SetErrorsReachabilityInfluence(ErrorsReachabilityInfluence.None, false);
            SetDefaultInterviewingValues();
            }

        /// <summary>
        /// Reachability and expressions both use the runtime route status; the expression source is
        /// assigned directly, without the change check.
        /// </summary>
        private void SetDefaultInterviewingValues()
            {
            SetRouteStatusReachabilityInfluence(RouteInformationSource.RuntimeRouteStatus, false);
            ExpressionRouteInformationSource = RouteInformationSource.RuntimeRouteStatus;
            }

        /// <summary>
        /// Editing: errors never block, and both information sources come from the datamodel
        /// definition.
        /// </summary>
        private void SetDefaultEditingValues()
            {
            SetErrorsReachabilityInfluence(ErrorsReachabilityInfluence.None, false);
            SetRouteStatusReachabilityInfluence(RouteInformationSource.DatamodelDefinition, false);
            ExpressionRouteInformationSource = RouteInformationSource.DatamodelDefinition;
            }

        private void SetCustomDataEntryBehaviourIfNeeded(bool isneeded)
            {
            }
        }
    }
