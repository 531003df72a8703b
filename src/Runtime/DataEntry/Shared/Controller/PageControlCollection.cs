using PritaNor.Blaise.Layout.RenderInformation;
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Provides access to the controls associated with a page based on Pane ID.
    /// </summary>
    public class PageControlCollection
    {
        Dictionary<string, PaneInfo> _paneControls;
        List<object> _nonPaneControls = new List<object>();

        /// <summary>
        /// Creates a new PageControlCollection instance.
        /// </summary>
        public PageControlCollection()
        {
            _paneControls = new Dictionary<string, PaneInfo>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Clears the page controls.
        /// </summary>
        public void Clear()
        {
            // Only pane entries are cleared. Non-pane controls stay in place until the collection
            // is replaced.
            _paneControls.Clear();
        }

        /// <summary>
        /// Determines whether the page controls are empty.
        /// </summary>
        public bool IsEmpty
        {
            // Ignores non-pane controls, so this can be true while GetNonPaneControls is
            // non-empty.
            get { return _paneControls.Count == 0; }
        }

        /// <summary>
        /// Determines whether the page controls contains the specified pane ID.
        /// </summary>
        /// <param name="paneId">The pane ID.</param>
        /// <remarks>
        /// The comparison is case insensitive.
        /// </remarks>
        public bool ContainsPaneId(string paneId)
        {
            return _paneControls.ContainsKey(paneId);
        }

        /// <summary>
        /// Gets the controls for the specified pane ID.
        /// </summary>
        /// <param name="paneId">The pane ID.</param>
        /// <returns>A List, containing the controls.</returns>
        /// <remarks>
        /// The comparison is case insensitive.<br/>
        /// Returns Null if no controls are found.
        /// </remarks>
        public List<object> GetControls(string paneId)
        {
            return GetControls(paneId, false);
        }

        public PaneInfo GetInfo(string paneId)
        {
            return GetPaneInfo(paneId, false);
        }

        /// <summary>
        /// Gets the pane ID of the pane or grid associated with a control that hosts one field
        /// </summary>
        /// <param name="Id">The field id</param>
        /// <returns>The pane ID</returns>
        /// <remarks>
        /// The comparison is case insensitive.<br/>
        /// Returns an empty string if no controls are found.
        /// </remarks>
        public string GetFieldPaneId(string Id)
        {
            return GetFieldPaneId(Id, "");
        }

        /// <summary>
        /// Returns a container only if exactly one field is registered on it. Otherwise it returns
        /// null and the upward walk stops.
        /// </summary>
        private PaneInfo GetContainerInfo(string Id)
        {
            PaneInfo info = GetPaneInfo(PageControlCollection.GetContainerID(Id), false);
            if (info != null && info.FieldNames.Count == 1)
            {
                return info;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Walks up through containers that each host a single field. It returns the outermost such
        /// pane ID, or the value of found if the first step fails. Example: if ID "a" maps to pane
        /// "p" with one field, and "p" maps to nothing, the result is "p".
        /// </summary>
        private string GetFieldPaneId(string id, string found)
        {
            PaneInfo info = GetContainerInfo(id);
            if (info != null)
            {
                return GetFieldPaneId(info.Id, info.Id);
            }
            return found;
        }


        /// <summary>
        /// Gets the pane IDs.
        /// </summary>
        /// <returns>A collection, containing all pane IDs for which controls exist.</returns>
        public IEnumerable<string> GetPaneIds()
        {
            return _paneControls.Keys;
        }


        internal List<object> GetControls(string paneId, bool allowCreate)
        {
            PaneInfo info = GetPaneInfo(paneId, allowCreate);
            if (info != null)
            {
                return info.Controls;
            }
            return null;
        }

        /// <summary>
        /// A null or empty pane ID always yields null, even with allowCreate, so no entry is ever
        /// keyed by an empty ID.
        /// </summary>
        internal PaneInfo GetPaneInfo(string paneId, bool allowCreate)
        {
            if (String.IsNullOrEmpty(paneId))
            {
                return null;
            }
            if (!_paneControls.ContainsKey(paneId))
            {
                if (allowCreate)
                {
                    _paneControls.Add(paneId, new PaneInfo(paneId));
                }
                else
                {
                    return null;
                }
            }
            return _paneControls[paneId];
        }


        /// <summary>
        /// Adds a non-pane control.
        /// </summary>
        /// <param name="control">The control, representing an actual non-pane element.</param>
        public void AddNonPaneControl(object control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            _nonPaneControls.Add(control);
        }


        /// <summary>
        /// Gets the non-pane controls
        /// </summary>
        /// <returns>A list, containing the controls.</returns>
        public List<object> GetNonPaneControls()
        {
            // Returns the live list. Callers that modify it change the collection itself.
            return _nonPaneControls;
        }


        /// <summary>
        /// Adds a control for a specific Id.
        /// </summary>
        /// <param name="id">The Id.</param>
        /// <param name="control">The control, representing an actual pane or grid in the form.</param>
        /// <remarks>
        /// The comparison is case insensitive.
        /// </remarks>
        public void AddControl(string id, object control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            // The container ID is derived from the control ID. If the result is empty, the control
            // goes to the non-pane list instead of being dropped.
            string paneId = GetContainerID(id);
            if (!String.IsNullOrEmpty(paneId))
            {
                GetControls(paneId, true).Add(control);
            }
            else
            {
                AddNonPaneControl(control);
            }


        }

        /// <summary>
        /// Strips the non-alphanumeric part and then the letter part of the ID. The helper decides
        /// which part each step removes.
        /// </summary>
        public static string GetContainerID(string id)
        {
            return ControlCollectionHelper.RemoveLetterPart(ControlCollectionHelper.RemoveNonAlphaNumericPart(id));
        }


        /// <summary>
        /// Adds a control for a specific field.
        /// </summary>
        /// <param name="Id">The Id.</param>
        /// <param name="control">The control, representing an actual pane or grid in the form.</param>
        /// <param name="fieldName">The name of the field associated with the control.</param>
        /// <param name="paneId">The optional pane ID</param>
        /// <remarks>
        /// The comparison is case insensitive.
        /// </remarks>
        public void AddControl(string Id, object control, string fieldName, string paneId = "")
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            // An explicit paneId takes precedence over the derived container ID.
            if (String.IsNullOrEmpty(paneId))
            {
                paneId = GetContainerID(Id);
            }
            // Unlike the two-argument overload, a control with no resolvable pane is silently
            // ignored here, not added to the non-pane list.
            if (!String.IsNullOrEmpty(paneId))
            {
                PaneInfo info = GetPaneInfo(paneId, true);
                info.Controls.Add(control);
                // Records the field so that GetContainerInfo can tell single-field containers
                // apart.
                info.AddFieldName(fieldName);
                AddFieldNameToParent(paneId, fieldName);
            }
        }

        /// <summary>
        /// Registers the field on every ancestor container up the derived ID chain, creating
        /// entries as it goes.
        /// </summary>
        private void AddFieldNameToParent(string paneId, string fieldName)
        {
            string parentId = GetContainerID(paneId);
            if (!String.IsNullOrEmpty(parentId))
            {
                PaneInfo parentInfo = GetPaneInfo(parentId, true);
                parentInfo.AddFieldName(fieldName);
                AddFieldNameToParent(parentId, fieldName);
            }
        }

        /// <summary>
        /// Adds a text element control at a specific position.
        /// </summary>
        /// <param name="paneId">The Id of the pane or grid to which the text element belongs.</param>
        /// <param name="position">The position at which to insert the text element control.</param>
        /// <param name="control">The control, representing an actual pane or grid in the form.</param>
        /// <remarks>
        /// The comparison is case insensitive.
        /// </remarks>
        public void AddTextElementControl(string paneId, int position, object control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            if (!String.IsNullOrEmpty(paneId))
            {
                // Insert throws if position is below zero or past the list count. An empty paneId
                // drops the control without any error.
                GetControls(paneId, true).Insert(position, control);
            }
        }

    }
}
