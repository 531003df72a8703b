using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Groups the input controls by field name, compared without regard to case, so a field can
    /// have several controls.
    /// </summary>
    public class InputControlCollection
    {
        private Dictionary<string, List<Object>> _fieldControls;

        /// <summary>
        /// Creates a new InputContolCollection instance for a controller
        /// </summary>
        public InputControlCollection()
        {
            _fieldControls = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Clears the controllers input control collection
        /// </summary>
        public void Clear()
        {
            _fieldControls.Clear();
        }

        /// <summary>
        /// Checks if the controllers input control collection is empty or not
        /// </summary>
        public bool IsEmpty
        {
            get { return _fieldControls.Count == 0; }
        }

        /// <summary>
        /// Checks if the controllers input control collection contains a fieldname
        /// </summary>
        /// <param name="fieldName">The field name</param>
        /// <returns>True if the field is contained</returns>
        public bool ContainsField(string fieldName)
        {
            return _fieldControls.ContainsKey(fieldName);
        }

        /// <summary>
        /// Gets all the controls associated with a fieldname. Creates the dictionary entry if required.
        /// </summary>
        /// <param name="fieldName">The field name</param>
        /// <returns>List of controls contained in the <see cref="List{Object}"/></returns>
        public List<object> GetControls(string fieldName)
        {
            // Unlike the summary above, this public overload never creates an entry; it returns
            // null for an unknown field.
            return GetControls(fieldName, false);
        }

        /// <summary>
        /// This is the live key collection, so changing the collection while enumerating it throws.
        /// </summary>
        public IEnumerable<string> GetFieldNames()
        {
            return _fieldControls.Keys;
        }

        /// <summary>
        /// With allowCreate, an unknown field gets an empty list that stays registered, so
        /// ContainsField returns true afterwards even if nothing is added.
        /// </summary>
        internal List<object> GetControls(string fieldName, bool allowCreate)
        {
            if (!_fieldControls.ContainsKey(fieldName))
            {
                if (allowCreate)
                {
                    List<object> objList = new List<object>();
                    _fieldControls.Add(fieldName, objList);
                }
                else
                {
                    return null;
                }
            }

            // The returned list is the stored one, so changes to it change the collection.
            return _fieldControls[fieldName];
        }

        /// <summary>
        /// Adds a control
        /// </summary>
        /// <param name="fieldName">The field name</param>
        /// <param name="control">The control</param>
        public void AddControl(string fieldName, object control)
        {
            // Null controls are refused, so every stored list holds only non-null entries.
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            GetControls(fieldName, true).Add(control);
        }
    }
}
