/*
 * Holds the day batch settings of a specification. It defaults them in the constructor with change
 * reporting held back, then forwards later changes to the owning CatiSpecification. The Range
 * attributes declare the accepted bounds for validators that read data annotations. The setters
 * themselves store any value.
 */
using System.ComponentModel.DataAnnotations;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class DaybatchParameters
    {
        private CatiSpecification _parent;
        /// <summary>
        /// Blocks reporting while the constructor assigns defaults.
        /// </summary>
        private bool _holdEvents;
        private int _daybatchSize;
        private int _maxNumberOfCalls;
        private int _daysBetweenNoAnswer;
        private int _daysBetweenAnsweringMachine;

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
        /// Defaults are batch size 100, 1 for both day gaps and 6 for the call limit, all within
        /// their declared ranges. The finally block re-enables reporting even if an assignment
        /// throws.
        /// </summary>
        public DaybatchParameters()
        {
            try
            {
                _holdEvents = true; 
       
                DaybatchSize = 100;
                DaysBetweenAnsweringMachine = 1;
                DaysBetweenNoAnswer = 1;
                MaxNumberOfCalls = 6;
            }
            finally
            {
                _holdEvents = false;
            }
        }


        /// <summary>
        /// The declared bounds are 1 to 1,000,000. A value such as 0 is still stored and reported,
        /// and is rejected only if the object is validated.
        /// </summary>
        [Range(1, 1000000)]
        public int DaybatchSize
        {
            get { return _daybatchSize; }
            set
            {
                if (value != _daybatchSize)
                {
                    _daybatchSize = value;
                    FireChanged("DaybatchSize");
                }
            }
        }

        /// <summary>
        /// The declared bounds are 1 to 99. The default is 6.
        /// </summary>
        [Range(1, 99)]
        public int MaxNumberOfCalls
        {
            get { return _maxNumberOfCalls; }
            set
            {
                if (value != _maxNumberOfCalls)
                {
                    _maxNumberOfCalls = value;
                    FireChanged("MaxNumberOfCalls");
                }
            }
        }

        /// <summary>
        /// Zero is inside the declared range, unlike the call limit and batch size, which start at
        /// 1.
        /// </summary>
        [Range(0, 100)]
        public int DaysBetweenNoAnswer
        {
            get { return _daysBetweenNoAnswer; }
            set
            {
                if (value != _daysBetweenNoAnswer)
                {
                    _daysBetweenNoAnswer = value;
                    FireChanged("DaysBetweenNoAnswer");
                }
            }
        }

        [Range(0, 100)]
        public int DaysBetweenAnsweringMachine
        {
            get { return _daysBetweenAnsweringMachine; }
            set
            {
                if (value != _daysBetweenAnsweringMachine)
                {
                    _daysBetweenAnsweringMachine = value;
                    FireChanged("DaysBetweenAnsweringMachine");
                }
            }
        }
    }
}
