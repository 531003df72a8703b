/*
 * Records, for one pane ID, the controls placed in that pane and the distinct field names it
 * holds. Controls and FieldNames return the live lists, so callers can add to them directly,
 * bypassing the duplicate check in AddFieldName.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class PaneInfo
    {
        string _id;
        List<string> _fieldNames;
        List<object> _controls;

        public PaneInfo(string id)
        {
            _id = id;
            _fieldNames = new List<string>();
            _controls = new List<object>();
        }

        public List<object> Controls
        {
            get { return _controls; }
        }

        public List<string> FieldNames
        {
            get { return _fieldNames; }
        }
        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Adds a name only when no existing entry matches it ignoring case. For example, adding
        /// "Age" and then "AGE" keeps one entry, spelled "Age".
        /// </summary>
        public void AddFieldName(string fieldName)
        {
            if (!FieldNames.Contains(fieldName, StringComparer.OrdinalIgnoreCase))
            {
                FieldNames.Add(fieldName);
            }

        }
    }
}
