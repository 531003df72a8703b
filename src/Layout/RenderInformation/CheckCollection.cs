using System;
using System.Collections.Generic;
using System.Collections;


namespace PritaNor.Blaise.Layout.RenderInformation
{

    /// <summary>
    /// A collection of checks.
    /// </summary>
    public class CheckCollection : IEnumerable<UpdateCheck>
    {
        /// <summary>
        /// Adds a signal check for the specified error.
        /// </summary>
        /// <param name="error">The <see cref="Error"/> for the check.</param>

        internal UpdateCheck Add(Error error)
        {
            // The handler is attached so that every check's Changed is re-raised as ItemChanged on
            // this collection.
            UpdateCheck result = new UpdateCheck(error);
            result.Changed += result_Changed;
            // Checks are keyed by error name, case-insensitive. Dictionary.Add throws on a name
            // already present, so GetCheck looks the name up before adding.
            _checkNames.Add(error.Name, result);
            return result;
        }

        void result_Changed(object sender, UpdateCheckEventArgs e)
        {
            if (this.ItemChanged != null)
                ItemChanged(sender, e);
        }

       
        /// <summary>
        /// Returns the <see cref="UpdateCheck"/> for the specified signal name. 
        /// </summary>
        /// <remarks>
        /// If a check with the signal name does not exist, it will be created.
        /// </remarks>
        /// <param name="error">The <see cref="Error"/> that defines the <see cref="UpdateCheck"/>.</param>
        /// <returns>The <see cref="UpdateCheck"/> for the specified signal name. </returns>
        /// <exception cref="System.ArgumentException">Thrown when error is null, has no name or is not of signal error kind.</exception>

        public UpdateCheck GetCheck(Error error)
        {

            // Only named signal errors get a check. Route, check and range-check errors are
            // rejected with ArgumentException.
            if ((error == null) || String.IsNullOrEmpty(error.Name) || (error.ErrorKind != ErrorKind.Signal))
            {
                throw new ArgumentException("error");
            }

            // An existing name returns the stored check, even when a different Error instance with
            // that name is passed.
            if (this._checkNames.ContainsKey(error.Name))
            {
                return this._checkNames[error.Name];
            }
            return this.Add(error);
        }

        /// <summary>
        /// Retrieves a value indicating whether the update check of the specified signal name is suppressed.
        /// </summary>
        /// <param name="name">The signal name.</param>
        /// <returns>True when the update check is suppressed; false otherwise (or unknown check).</returns>

        public bool IsSuppressed(string name)
        {
            // A name without a check reports false, i.e. not suppressed.
            return _checkNames.ContainsKey(name) && _checkNames[name].IsSuppressed;
        }


        /// <summary>
        /// Event that is fired when a particular check has changed.
        /// </summary>
        public event EventHandler<UpdateCheckEventArgs> ItemChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckCollection"/> class.
        /// </summary>
        public CheckCollection()
        {
            // Signal names are compared ordinal and case-insensitive.
            _checkNames = new Dictionary<string, UpdateCheck>(StringComparer.OrdinalIgnoreCase);
        }

        #region IEnumerable<UpdateCheck> Implementation

        /// <summary>
        /// Returns an enumerator that iterates through the update checks of the collection.
        /// </summary>
        /// <returns>An enumerator that iterates through the update checks of the collection.</returns>

        public IEnumerator<UpdateCheck> GetEnumerator()
        {
            return _checkNames.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Clears all update checks.
        /// </summary>
        public void Clear()
        {
            // After clearing, the next GetCheck for a signal name creates a new check.
            this._checkNames.Clear();
        }

        private Dictionary<string, UpdateCheck> _checkNames;
    }
}
