/*
 * A typed property whose values must pass the base type's validation and then a caller-supplied
 * predicate. Both constructors reject a null predicate.
 */
using System;

namespace PritaNor.Blaise.Layout.Types
{
    public class PredicateProperty<T> : Property<T>
    {
        public PredicateProperty(Predicate<T> predicate)
        {
            if (predicate == null)
                throw new ArgumentNullException("predicate");
            _predicate = predicate;
        }

        public PredicateProperty(Predicate<T> predicate, T value)
            : base(value)
        {
            if (predicate == null)
                throw new ArgumentNullException("predicate");
            _predicate = predicate;
        }

        /// <summary>
        /// The base check runs first, and on failure its message and result are kept. When the base
        /// accepts, the predicate decides. A rejected value gets a message naming the property and
        /// returns false.
        /// </summary>
        protected internal override bool IsValidValue(object value, bool isInitialValue, out string message, out bool isContextComplete)
        {
            if (base.IsValidValue(value, isInitialValue, out message, out isContextComplete))
            {
                // The flag set by the base check is replaced here with whether a predicate is
                // present.
                isContextComplete = _predicate != null;
                if ((_predicate == null) || _predicate((T)value))
                {
                    return true;
                }
                else
                    message = string.Format("Invalid argument for property {0} (Predicate not satisfied)", Name);
            }
            return false;
        }

        public Predicate<T> Predicate
        {
            get {
                return _predicate;
            }
        }

        private Predicate<T> _predicate;
    }
}
