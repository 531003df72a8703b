/*
 * Marks one calendar day of the survey with an active flag and a global flag, and forwards each
 * real change to the owning CatiSpecification once SetParent has linked it. SurveyDaysCollection
 * reads Active and Global to decide which days count as interview days.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    #region Using Directives

    using Blaise.Runtime.Cati.BusinessLogic.Timing;
    using System.Xml.Serialization;

    #endregion
    public class SurveyDay
    {
        private CatiSpecification _parent;

        private JulianDate _date;

        private bool _active;

        private bool _global;

        #region Event Methods

        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
        }

        private void FireChanged(string propertyName = "")
        {
            if (_parent != null)
            {
                _parent.FireChanged(propertyName);
            }
        }

        #endregion

        public JulianDate Date
        {
            get { return _date; }
            set
            {
                if (value != _date)
                {
                    _date = value;
                    this.FireChanged("Date");
                }
            }
        }

        public bool Active
        {
            get { return _active; }
            set
            {
                if (value != _active)
                {
                    _active = value;
                    this.FireChanged("Active");
                }
            }
        }

        public bool Global
        {
            get { return _global; }
            set
            {
                if (value != _global)
                {
                    _global = value;
                    this.FireChanged("Global");
                }
            }
        }

        /// <summary>
        /// Renders the day through its date's short date string rather than its Julian number.
        /// </summary>
        public override string ToString()
        {
            return this.Date.ActualDate.ToShortDateString();
        }
    }
}
