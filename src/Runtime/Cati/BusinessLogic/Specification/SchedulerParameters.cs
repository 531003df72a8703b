/*
 * Holds the dial scheduler's tuning values and reports each change to the owning
 * CatiSpecification. The constructor assigns defaults with events held, so a new object starts
 * with both deactivation delays at 15, at most 6 dials and 6 busy dials, a no-answer gap of 5 and
 * an eight-step busy-dial interval list, and notifies no one. After SetParent, each setter that
 * receives a different value stores it and passes the property name through FireChanged. The
 * constructor does not set Name, so it starts null.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    #region Using Directives

    using System.ComponentModel.DataAnnotations;
    using System.Xml.Serialization;

    #endregion
    public class SchedulerParameters
    {
        private CatiSpecification _parent;

        private bool _holdEvents;

        private string _name;

        private int _groupDeactivationDelay;

        private int _interviewerDeactivationDelay;

        private int _maxNumberOfBusyDials;

        private int _maxNumberOfDials;

        private int _minimumTimeBetweenNoAnswer;

        private int[] _minutesBetweenBusyDials;

        private bool _noSameDayAnsweringsMachineCalls;

        private bool _onlyExpireOnDeactivationDelays;

        #region Event Methods

        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
        }

        /// <summary>
        /// Notifies the parent only when one is set and the constructor is not running; otherwise
        /// the change is stored silently.
        /// </summary>
        private void FireChanged(string propertyName = "")
        {
            if (_parent != null && _holdEvents == false)
            {
                _parent.FireChanged(propertyName);
            }
        }

        #endregion

        public SchedulerParameters()
        {
            // The try/finally clears _holdEvents even if a setter throws, so later changes are not
            // left suppressed.
            try
            {
                _holdEvents = true;
                this.GroupDeactivationDelay = 15;
                this.InterviewerDeactivationDelay = 15;
                this.MaxNumberOfBusyDials = 6;
                this.MaxNumberOfDials = 6;
                this.MinimumTimeBetweenNoAnswer = 5;
                // The array literal creates a fresh array for each instance, so instances never
                // share this default list.
                this.MinutesBetweenBusyDials = new int[] { 5, 5, 10, 10, 20, 20, 30, 30 };
                this.NoSameDayAnsweringsMachineCalls = false;
                this.OnlyExpireOnDeactivationDelays = false;
            }
            finally
            {
                _holdEvents = false;
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    FireChanged("Name");
                }
            }
        }

        /// <summary>
        /// Range is a data-annotation attribute and the setter does not check it: an out-of-range
        /// value is stored, and only a validator that reads the attribute rejects it. Here the
        /// delay is bounded to 5 through 1440.
        /// </summary>
        [Range(5, 1440)]
        public int GroupDeactivationDelay
        {
            get { return _groupDeactivationDelay; }
            set
            {
                if (value != _groupDeactivationDelay)
                {
                    _groupDeactivationDelay = value;
                    FireChanged("GroupDeactivationDelay");
                }
            }
        }

        [Range(5, 1440)]
        public int InterviewerDeactivationDelay
        {
            get { return _interviewerDeactivationDelay; }
            set
            {
                if (value != _interviewerDeactivationDelay)
                {
                    _interviewerDeactivationDelay = value;
                    FireChanged("InterviewerDeactivationDelay");
                }
            }
        }

        /// <summary>
        /// Validators reading the attribute accept 1 through 9 busy dials; the default of 6 lies
        /// inside that range.
        /// </summary>
        [Range(1, 9)]
        public int MaxNumberOfBusyDials
        {
            get { return _maxNumberOfBusyDials; }
            set
            {
                if (value != _maxNumberOfBusyDials)
                {
                    _maxNumberOfBusyDials = value;
                    FireChanged("MaxNumberOfBusyDials");
                }
            }
        }

        [Range(1, 9)]
        public int MaxNumberOfDials
        {
            get { return _maxNumberOfDials; }
            set
            {
                if (value != _maxNumberOfDials)
                {
                    _maxNumberOfDials = value;
                    FireChanged("MaxNumberOfDials");
                }
            }
        }

        /// <summary>
        /// The default of 5 sits exactly on the lower bound of the 5 to 1440 range.
        /// </summary>
        [Range(5, 1440)]
        public int MinimumTimeBetweenNoAnswer
        {
            get { return _minimumTimeBetweenNoAnswer; }
            set
            {
                if (value != _minimumTimeBetweenNoAnswer)
                {
                    _minimumTimeBetweenNoAnswer = value;
                    FireChanged("MinimumTimeBetweenNoAnswer");
                }
            }
        }

        [Range(1, 9)]
        public int[] MinutesBetweenBusyDials
        {
            get { return _minutesBetweenBusyDials; }
            set
            {
                // The comparison is by array reference. Assigning a new array with equal contents
                // still fires a change, while editing elements of the current array in place fires
                // nothing.
                if (value != _minutesBetweenBusyDials)
                {
                    _minutesBetweenBusyDials = value;
                    FireChanged("MinutesBetweenBusyDials");
                }
            }
        }

        public bool NoSameDayAnsweringsMachineCalls
        {
            get { return _noSameDayAnsweringsMachineCalls; }
            set
            {
                if (value != _noSameDayAnsweringsMachineCalls)
                {
                    _noSameDayAnsweringsMachineCalls = value;
                    FireChanged("NoSameDayAnsweringsMachineCalls");
                }
            }
        }

        public bool OnlyExpireOnDeactivationDelays
        {
            get { return _onlyExpireOnDeactivationDelays; }
            set
            {
                if (value != _onlyExpireOnDeactivationDelays)
                {
                    _onlyExpireOnDeactivationDelays = value;
                    FireChanged("OnlyExpireOnDeactivationDelays");
                }
            }
        }
    }
}
