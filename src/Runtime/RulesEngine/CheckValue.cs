/*
 * Holds one check's result, its kind and a suppression flag behind ICheckValue, with setters for
 * the engine. The stored flag only counts for a failed signal: IsSuppressed reads true only when
 * the flag is set, Kind is Signal and Value is false.
 */
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Runtime.RulesEngine
{
    internal class CheckValue : ICheckValue
    {
        private bool _value;
        private CheckKind _kind;
        private bool _isSuppressed;

        internal CheckValue()
        {
        }

        internal CheckValue(CheckKind kind, bool value, bool isSuppressed)
        {
            _kind = kind;
            _value = value;
            _isSuppressed = isSuppressed;
        }

        #region ICheckValue Members

        public bool Value
        {
            get { return _value; }
            internal set { _value = value; }
        }

        public CheckKind Kind
        {
            get { return _kind; }
            internal set
            {
                _kind = value;
                // Making the value a Check clears the stored flag, and changing the kind back to
                // Signal does not restore it.
                if (value == CheckKind.Check)
                {
                    _isSuppressed = false;
                }
            }
        }

        public bool IsSuppressed
        {
            // Example: a suppressed Signal whose Value becomes true reads false here but keeps its
            // flag, so it reads true again once Value returns to false.
            get { return _isSuppressed && Kind == CheckKind.Signal && Value == false; }
            set { _isSuppressed = value; }
        }

        #endregion
    }
}
