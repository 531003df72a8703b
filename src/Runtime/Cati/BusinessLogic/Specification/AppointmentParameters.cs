/*
 * Holds the appointment settings of a survey specification and fills them with defaults on
 * construction. Each setter stores a value only when it differs from the current one. It then
 * forwards the property name to the owning CatiSpecification, which raises its PropertyChanged
 * event. The owner is attached through SetParent. Until then, and while the constructor sets
 * defaults under _holdEvents, changes are stored but not reported.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class AppointmentParameters
    {
        private CatiSpecification _parent;
        /// <summary>
        /// While true, FireChanged reports nothing. This keeps default assignment in the
        /// constructor silent.
        /// </summary>
        private bool _holdEvents;
        private RouteBack _routeBack;
        private int _appointmentInterval;
        private int _appointmentBuffer;
        private DatePreference _datePreference;
        private TimePreference _timePreference;
        private bool _keepTimeOfExpiredAppointment;
        private bool _showAppointmentSummary;
        private bool _treatExpiredAppAsMedium;

        /// <summary>
        /// Defaults are assigned through the property setters, so each one also passes through
        /// FireChanged. That is harmless only because _holdEvents is set first.
        /// </summary>
        public AppointmentParameters()
        {
            try
            {
                _holdEvents = true; 
                
                AppointmentBuffer = 30;
                AppointmentInterval = 15;
                DatePreference = DatePreference.ExactDate;
                KeepTimeOfExpiredAppointment = false;
                RouteBack = RouteBack.RouteBackToInterviewer;
                ShowAppointmentSummary = false;
                TimePreference = TimePreference.DayPart;
                TreatExpiredAppAsMedium = true;
            }
            finally
            {
                // The finally block clears the flag even if a setter throws. Otherwise the
                // instance could never report changes afterwards.
                _holdEvents = false;
            }
        }

        /// <summary>
        /// Called by CatiSpecification.InitPropertyChanged. Passing null detaches the object, so
        /// later changes are no longer reported.
        /// </summary>
        internal void SetParent(CatiSpecification parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// A change reaches the owner only when a parent is attached and events are not held. The
        /// name passed becomes PropertyName in the owner's PropertyChangedEventArgs.
        /// </summary>
        private void FireChanged(string propertyName = "")
        {
            if (_parent != null && !_holdEvents)
            {
                _parent.FireChanged(propertyName);
            }
        }

        /// <summary>
        /// Every setter in this class follows the same pattern. Assigning the value it already
        /// holds does nothing, so no change is reported.
        /// </summary>
        public RouteBack RouteBack
        {
            get { return _routeBack; }
            set
            {
                if (value != _routeBack)
                {
                    _routeBack = value;
                    FireChanged("RouteBack");
                }
            }
        }

        /// <summary>
        /// Defaults to 15. The setter enforces no range, so zero and negative values are stored as
        /// given.
        /// </summary>
        public int AppointmentInterval
        {
            get { return _appointmentInterval; }
            set
            {
                if (value != _appointmentInterval)
                {
                    _appointmentInterval = value;
                    FireChanged("AppointmentInterval");
                }
            }

        }

        /// <summary>
        /// Defaults to 30. Like the other settings it is stored without range checks.
        /// </summary>
        public int AppointmentBuffer
        {
            get { return _appointmentBuffer; }
            set
            {
                if (value != _appointmentBuffer)
                {
                    _appointmentBuffer = value;
                    FireChanged("AppointmentBuffer");
                }
            }
        }

        public DatePreference DatePreference
        {
            get { return _datePreference; }
            set
            {
                if (value != _datePreference)
                {
                    _datePreference = value;
                    FireChanged("DatePreference");
                }
            }
        }

        public TimePreference TimePreference
        {
            get { return _timePreference; }
            set
            {
                if (value != _timePreference)
                {
                    _timePreference = value;
                    FireChanged("TimePreference");
                }
            }
        }

        public bool KeepTimeOfExpiredAppointment
        {
            get { return _keepTimeOfExpiredAppointment; }
            set
            {
                if (value != _keepTimeOfExpiredAppointment)
                {
                    _keepTimeOfExpiredAppointment = value;
                    FireChanged("KeepTimeOfExpiredAppointment");
                }
            }
        }

        public bool ShowAppointmentSummary
        {
            get { return _showAppointmentSummary; }
            set
            {
                if (value != _showAppointmentSummary)
                {
                    _showAppointmentSummary = value;
                    FireChanged("ShowAppointmentSummary");
                }
            }
        }

        public bool TreatExpiredAppAsMedium
        {
            get { return _treatExpiredAppAsMedium; }
            set
            {
                if (value != _treatExpiredAppAsMedium)
                {
                    _treatExpiredAppAsMedium = value;
                    FireChanged("TreatExpiredAppAsMedium");
                }
            }
        }
    }
}
