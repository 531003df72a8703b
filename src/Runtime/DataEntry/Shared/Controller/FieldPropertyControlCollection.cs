using PritaNor.Blaise.Layout.RenderInformation;
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Provides access to the controls associated with a field property grouped by field name.
    /// </summary>
    public class FieldPropertyControlCollection
    {
        Dictionary<string, Dictionary<string, List<object>>> _fieldPropertyControls;
        
        /// <summary>
        /// Creates a new FieldPropertyControlCollection instance.
        /// </summary>
        public FieldPropertyControlCollection()
        {
            _fieldPropertyControls = new Dictionary<string, Dictionary<string, List<object>>>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Clears the field property controls.
        /// </summary>
        public void Clear()
        {
            _fieldPropertyControls.Clear();
        }

        /// <summary>
        /// Determines whether the field property controls are empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return _fieldPropertyControls.Count == 0; }
        }

        /// <summary>
        /// Determines whether the field property controls contains the specified field name.
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        /// <remarks>
        /// The comparison is case insensitive.
        /// </remarks>
        public bool ContainsField(string fieldName)
        {
            return _fieldPropertyControls.ContainsKey(fieldName);
        }

        /// <summary>
        /// Gets the field property controls for the specified field name.
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        /// <returns>A Dictionary</returns>
        /// <remarks>
        /// The comparison is case insensitive.<br/>
        /// Returns Null if no controls are found.
        /// </remarks>
        public Dictionary<string, List<object>> GetFieldPropertyControls(string fieldName)
        {
            return GetControls(fieldName, false);
        }

        /// <summary>
        /// Gets the field names.
        /// </summary>
        /// <returns>A collection, containing all field names for which field property controls exist.</returns>
        public IEnumerable<string> GetFieldNames()
        {
            return _fieldPropertyControls.Keys;
        }

        /// <summary>
        /// With allowCreate true, a missing field gets a new case-insensitive inner dictionary.
        /// With false, a missing field returns null and nothing is added.
        /// </summary>
        internal Dictionary<string, List<object>> GetControls(string fieldName, bool allowCreate)
        {
            if (!_fieldPropertyControls.ContainsKey(fieldName))
            {
                if (allowCreate)
                {
                    _fieldPropertyControls.Add(fieldName, new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase));
                }
                else
                {
                    return null;
                }
            }
            return _fieldPropertyControls[fieldName];
        }

        /// <summary>
        /// Gets the field property controls for the specified field name and field property name.
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        /// <param name="fieldPropertyName">The field property name.</param>
        /// <returns>A list, containing the controls.</returns>
        /// <remarks>
        /// The comparison is case insensitive.<br/>
        /// Returns Null if no controls are found.
        /// </remarks>
        public List<object> GetControls(string fieldName, string fieldPropertyName)
        {
            return GetControls(fieldName, fieldPropertyName, false);
        }
        /// <summary>
        /// Creates both levels on demand when allowCreate is true. With false, a missing field or a
        /// missing property name returns null. A present but empty list is still returned.
        /// </summary>
        internal List<object> GetControls(string fieldName, string fieldPropertyName, bool allowCreate)
        {
            if (!_fieldPropertyControls.ContainsKey(fieldName))
            {
                if (allowCreate)
                {
                    _fieldPropertyControls.Add(fieldName, new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase));
                }
                else
                {
                    return null;
                }
            }
            // The inner dictionary also ignores case, so "Name" and "NAME" share one control list.
            if (!_fieldPropertyControls[fieldName].ContainsKey(fieldPropertyName))
            {
                if (allowCreate)
                {
                    _fieldPropertyControls[fieldName].Add(fieldPropertyName, new List<object>());
                }
                else
                {
                    return null;
                }
            }
            return _fieldPropertyControls[fieldName][fieldPropertyName];
        }

        /// <summary>
        /// Adds a field property control.
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        /// <param name="fieldPropertyName">The field property name.</param>
        /// <param name="control">The control, representing an actual field property in the form.</param>
        /// <remarks>
        /// The comparison is case insensitive.
        /// </remarks>
        public void AddControl(string fieldName, string fieldPropertyName, object control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            // Duplicate controls are not filtered, so adding the same control twice lists it
            // twice. A null fieldName makes the dictionary throw.
            GetControls(fieldName, fieldPropertyName, true).Add(control);
        }

    }
}
