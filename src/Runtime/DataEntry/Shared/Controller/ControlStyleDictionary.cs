/*
 * Holds named control styles and walks a control tree in two ways: one pass collects the style
 * names that controls reference but that have no entry here, and the other merges each matching
 * style's property styles into the control. Both passes recurse only from controls that implement
 * IStyleBaseControl, descending into a panel's single child or the children of grids, tables and
 * table rows. Other kinds, and the children of unstyled controls, are not visited. Applying styles
 * changes the controls in place.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Contains control styles keyed by style name.
    /// </summary>
    public class ControlStyleDictionary : Dictionary<string, ControlStyle>
    {
        /// <summary>
        ///  Does a recursive inspection of the control and returns the style names used that are not in the dictionary.
        /// </summary>
        /// <param name="control">The control to inspect</param>
        public ICollection<string> DetermineMissingItems(IBaseControl control)
        {
            // AddMissingItem fills the list in ascending case-insensitive order, so the caller
            // gets sorted names with case-only duplicates collapsed.
            var result = new List<string>();
            AddMissingItems(control, result);
            return result;
        }

        /// <summary>
        /// Style a control with data from the configuration.
        /// </summary>
        /// <param name="control">The control to apply style to.</param>
        public void ApplyControlStyles(IBaseControl control)
        {
            // A null control, or one that cannot carry a style, ends the recursion here, which is
            // also how a panel with no child is handled.
            IStyleBaseControl styleControl = control as IStyleBaseControl;
            if (styleControl != null)
            {
                ApplyControlStyle(styleControl);
                IEnumerable<IBaseControl> children = null;
                // Only the four container kinds below are descended into; any other kind is
                // treated as a leaf.
                switch (ControlFactory.GetControlKind(control))
                {
                    case ControlKind201606.Panel:
                        ApplyControlStyles(((IPanel)control).GetChild());
                        break;

                    case ControlKind201606.Grid:
                        // A null child sequence is skipped rather than enumerated; null entries
                        // inside it stop at the cast on the recursive call.
                        children = ((IGrid)control).GetChildren();
                        if (children != null)
                        {
                            foreach (var child in children)
                            {
                                ApplyControlStyles(child);
                            }
                        }
                        break;

                    case ControlKind201606.TableControl:
                        var tableRows = ((ITableControl)control).GetChildren();
                        if (tableRows != null)
                        {
                            foreach (var child in tableRows)
                            {
                                ApplyControlStyles(child);
                            }
                        }
                        break;

                    case ControlKind201606.TableRowControl:
                        children = ((ITableRowControl)control).GetChildren();
                        if (children != null)
                        {
                            foreach (var child in children)
                            {
                                ApplyControlStyles(child);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Follows the same traversal as ApplyControlStyles so both passes visit the same controls,
        /// appending into the shared result list instead of changing controls.
        /// </summary>
        private void AddMissingItems(IBaseControl control, List<string> result)
        {
            var styleControl = control as IStyleBaseControl;
            if (styleControl != null)
            {
                AddMissingItem(result, styleControl.ControlStyleName);
                IEnumerable<IBaseControl> children = null;
                switch (ControlFactory.GetControlKind(control))
                {
                    case ControlKind201606.Panel:
                        AddMissingItems(((IPanel)control).GetChild(), result);
                        break;

                    case ControlKind201606.Grid:
                        children = ((IGrid)control).GetChildren();
                        if (children != null)
                        {
                            foreach (var child in children)
                            {
                                AddMissingItems(child, result);
                            }
                        }
                        break;

                    case ControlKind201606.TableControl:
                        var tableRows = ((ITableControl)control).GetChildren();
                        if (tableRows != null)
                        {
                            foreach (var child in tableRows)
                            {
                                AddMissingItems(child, result);
                            }
                        }
                        break;

                    case ControlKind201606.TableRowControl:
                        children = ((ITableRowControl)control).GetChildren();
                        if (children != null)
                        {
                            foreach (var child in children)
                            {
                                AddMissingItems(child, result);
                            }
                        }
                        break;
                }
            }
        }

        private void AddMissingItem(List<string> result, String name)
        {
            // Empty names and names with a dictionary entry are not reported.
            if (!String.IsNullOrEmpty(name) && !this.ContainsKey(name))
            {
                // A negative result is the complement of the insertion point, which keeps the list
                // sorted: with [Alpha, Gamma], adding beta gives ~1 and inserts at index 1; a
                // later BETA is found and skipped.
                int nPos = result.BinarySearch(name, StringComparer.OrdinalIgnoreCase);
                if (nPos < 0)
                    result.Insert(~nPos, name);
            }
        }

        private void ApplyControlStyle(IStyleBaseControl styleControl)
        {
            // Nothing happens when the control names no style, the name has no entry, or the entry
            // has no property styles.
            if (!String.IsNullOrEmpty(styleControl.ControlStyleName))
            {
                //- Apply control style
                if (this.ContainsKey(styleControl.ControlStyleName))
                {
                    var controlStyle = this[styleControl.ControlStyleName];
                    if (controlStyle != null && controlStyle.PropertyStyles != null)
                    {
                        // Keyed by property name so the control's own settings can be checked
                        // before the style's are added; if the control lists a name twice, the
                        // later one is kept.
                        var propertyStyles = new Dictionary<String, PropertyStyle>();
                        if (styleControl.StylableProperties != null)
                        {
                            foreach (var property in styleControl.StylableProperties)
                            {

                                if (property != null && !String.IsNullOrEmpty(property.Name))
                                {
                                    propertyStyles[property.Name] = property;
                                }
                            }
                            bool modified = false;
                            foreach (var property in controlStyle.PropertyStyles)
                            {
                                if (property != null && !String.IsNullOrEmpty(property.Name))
                                {
                                    // The control's existing value wins: with control [Color=red]
                                    // and style [Color=blue, Font=Arial], only Font is added,
                                    // giving Color=red and Font=Arial.
                                    if (!propertyStyles.ContainsKey(property.Name))
                                    {
                                        propertyStyles[property.Name] = property;
                                        modified = true;
                                    }
                                }
                            }
                            // The property is reassigned only when the style contributed a new
                            // name, so a control whose properties already cover the style is left
                            // untouched.
                            if (modified)
                                styleControl.StylableProperties = propertyStyles.Values.ToArray();
                        }
                        else
                        {
                            // A control with no properties of its own takes the style's property
                            // list as given.
                            styleControl.StylableProperties = controlStyle.PropertyStyles;
                        }
                    }
                }
            }
        }
    }
}
