/*
 * Pairs an error with a suppression flag and raises Changed only when the flag actually changes
 * value. The constructor requires a non-null error with a non-empty name, and Name reads through
 * to that error.
 */
using System;

namespace PritaNor.Blaise.Layout.RenderInformation
{

    public class UpdateCheck
    {
        private bool _isSuppressed;
        private Error _error;

        public UpdateCheck(Error error) : this(error, false)
        {
        }

        public UpdateCheck(Error error, bool isSuprressed)
        {
            if (error == null)
            {
                throw new ArgumentNullException("error");
            }
            if (String.IsNullOrEmpty(error.Name))
            {
                // An empty name also throws ArgumentNullException, reported under the parameter
                // name "name".
                throw new ArgumentNullException("name");
            }
            _error = error;
            _isSuppressed = isSuprressed;
        }

        public string Name
        {
            get
            {
                return _error.Name;
            }
        }


        public Error Error
        {
            get
            {
                return _error;
            }
        }

        public bool IsSuppressed
        {
            get
            {
                return _isSuppressed;
            }
            set
            {
                // The new value is stored before notification, so handlers see it. Going from
                // false to true raises Changed once, and setting true again raises nothing.
                bool isChanged = value != _isSuppressed;
                _isSuppressed = value;
                NotifyChangeIfNeeded(isChanged);
            }
        }

        private void NotifyChangeIfNeeded(bool isChanged)
        {
            if (isChanged)
            {
                if (Changed != null)
                {
                    Changed(this, new UpdateCheckEventArgs());
                }
            }
        }

        public event EventHandler<UpdateCheckEventArgs> Changed;
    }

    public class UpdateCheckEventArgs : EventArgs
    {
    }
}
