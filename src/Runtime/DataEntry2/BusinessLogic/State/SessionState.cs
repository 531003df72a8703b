using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State
{
    /// <summary>
    /// Class to hold session state.
    /// </summary>
    internal class SessionState
    {
        /// <summary>
        /// Dictionary of parallel names to active fields.
        /// </summary>
        private IDictionary<string, string> _parallelFieldNames;

        /// <summary>
        /// Server variables.
        /// </summary>
        private ServerVariables _serverVariables;

        /// <summary>
        /// FormID being used.
        /// </summary>
        private int? _formID;

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionState"/> class.
        /// </summary>
        internal SessionState()
        {
            // Parallel names are matched ignoring case, so "Main" and "MAIN" refer to the same
            // entry.
            _parallelFieldNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the name of the active field.
        /// </summary>
        /// <param name="parallelName">Name of the parallel.</param>
        /// <returns></returns>
        public string GetActiveFieldName(string parallelName)
        {
            // A null name returns an empty string rather than throwing, because the dictionary
            // indexer rejects null keys.
            if (parallelName != null && _parallelFieldNames.ContainsKey(parallelName))
            {
                return _parallelFieldNames[parallelName];
            }

            // An unknown parallel gives an empty string, never null.
            return string.Empty;
        }

        /// <summary>
        /// Sets the name of the active field.
        /// </summary>
        /// <param name="parallelName">Name of the parallel.</param>
        /// <param name="fieldName">Name of the field.</param>
        public void SetActiveFieldName(string parallelName, string fieldName)
        {
            // The indexer overwrites an existing entry, so setting the same parallel again
            // replaces its field; a null parallelName throws ArgumentNullException.
            _parallelFieldNames[parallelName] = fieldName;
        }

        /// <summary>
        /// Gets or sets the server variables.
        /// </summary>
        /// <value>The server variables.</value>
        public ServerVariables ServerVariables
        {
            get
            {
                return _serverVariables;
            }
            set
            {
                _serverVariables = value;
            }
        }

        /// <summary>
        /// Gets the FormID of the session.
        /// </summary>
        public int? FormID
        {
            get { return _formID; }
        }

        /// <summary>
        /// Sets the FormID of the session.
        /// </summary>
        /// <param name="formID">The form ID.</param>
        public void SetFormID(int formID)
        {
            // FormID stays null until this is first called, and there is no way to clear it back
            // to null.
            _formID = formID;
        }

        /// <summary>
        /// Gets or sets the lock ID for this session.
        /// </summary>
        /// <value>The lock ID.</value>
        public string LockID { get; set; }
    }
}
