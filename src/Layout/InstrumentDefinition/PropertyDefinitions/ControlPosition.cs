/*
 * Holds a path of child indexes, stored as a semicolon-separated string such as "1;0", and follows
 * it down a control tree. Each index picks a child one level deeper, and the walk stops early at
 * the last control it can reach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Controls;

namespace PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions
{
    internal class ControlPosition
    {
        private List<int> _position = null;

        internal ControlPosition(string value)
        {
            ValueAsString = value;
        }

        internal ControlPosition(IEnumerable<int> position)
        {
            _position = new List<int>(position);
        }

        internal string ValueAsString
        {
            get { return string.Join(";", _position); }

            set
            {
                // Components that fail to parse are dropped, so "1;x;3" gives [1, 3] and a null or
                // empty string gives an empty path that resolves to the root.
                _position = new List<int>();
                if (!string.IsNullOrEmpty(value))
                {
                    string[] components = value.Split(';');
                    foreach (string component in components)
                    {
                        int temp;
                        if (Int32.TryParse(component, out temp))
                        {
                            _position.Add(temp);
                        }
                    }
                }
            }
        }

        public IEnumerable<int> Indexes
        {
            get { return _position; }
        }

        public BaseControl FindControl(ControlContainer rootControl)
        {
            if (_position == null) return rootControl;
            // For the path [1, 0], this resolves to the first child of the root's second child.
            return FindControl(rootControl, 0);
        }

        private BaseControl FindControl(BaseControl control, int level)
        {
            if (level < _position.Count)
            {
                var container = control as ControlContainer;
                if (container != null)
                {
                    int index = _position[level];
                    if (index >= 0)
                    {
                        // Grid children are indexed directly; other containers are enumerated,
                        // counting the index down until it reaches zero.
                        if (container.Kind == ControlKind.Grid)
                        {
                            Grid grid = container as Grid;
                            if (index < grid.Children.Count)
                            {
                                BaseControl childControl = grid.Children[index];
                                return FindControl(childControl, level + 1);
                            }
                        }
                        else
                        {
                            foreach (BaseControl child in container.GetChildren())
                            {
                                if (index == 0)
                                {
                                    return FindControl(child, level + 1);
                                }
                                index--;
                            }
                        }
                    }
                }
            }
            // Reached when the path is used up, the control is not a container, or the index is
            // negative or out of range, so a bad path yields the deepest control found rather than
            // null.
            return control;
        }
    }
}
