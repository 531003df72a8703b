/*
 * Holds survey-level general settings, here only the survey description. It defaults the
 * description to an empty string without reporting, then forwards later changes to the owning
 * CatiSpecification.
 */
using System.ComponentModel.DataAnnotations;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class GeneralParameters
    {
        private CatiSpecification _parent;
        /// <summary>
        /// Keeps the constructor's default assignment from reaching the parent.
        /// </summary>
        private bool _holdEvents;
        private string _surveyDescription;

        internal void SetParent(CatiSpecification parent)
        {
            _parent = parent;
        }

        private void FireChanged(string propertyName = "")
        {
            if (_parent != null && !_holdEvents)
            {
                _parent.FireChanged(propertyName);
            }
        }

        /// <summary>
        /// The description starts as string.Empty, not null, so a first assignment of null is
        /// reported as a change.
        /// </summary>
        public GeneralParameters()
        {
            try
            {
               _holdEvents = true;

                SurveyDescription = string.Empty;
            }
            finally
            {
                _holdEvents = false;
            }
        }


        public string SurveyDescription
        {
            get { return _surveyDescription; }
            set
            {
                if (value != _surveyDescription)
                {
                    _surveyDescription = value;
                    FireChanged("SurveyDescription");
                }
            }
        }
    }
}
