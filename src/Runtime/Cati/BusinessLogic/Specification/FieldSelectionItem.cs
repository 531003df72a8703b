/*
 * Describes one field offered in field selection: its name, its function, its type and where it is
 * shown or edited. Each setter stores only differing values and forwards the property name to the
 * owning CatiSpecification when one is attached. CatiSpecification sets and clears that link as
 * items are added, inserted or removed. Copy transfers all values from one item to another through
 * those setters.
 */
using System.ComponentModel.DataAnnotations;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;


namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class FieldSelectionItem
    {
        private CatiSpecification _parent;
        private bool _editAllowed;
        private bool _editPossible;
        private string _name;
        private FieldSelectionFunction _function;
        private bool _showInMore;
        private bool _showInViewer;
        private bool _writeToHist;
        private int _fieldType;

        internal void SetParent(CatiSpecification parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Reports on every effective change whenever a parent is set, because this class has no
        /// hold flag.
        /// </summary>
        private void FireChanged(string propertyName = "")
        {
            if (_parent != null)
            {
                _parent.FireChanged(propertyName);
            }
        }

        public bool EditAllowed
        {
            get { return _editAllowed; }
            set
            {
                if (value != _editAllowed)
                {
                    _editAllowed = value;
                    FireChanged("EditAllowed");
                }
            }
        }

        public bool EditPossible
        {
            get { return true; } // Always true
            // The setter compares against the stored field, not the getter. Assigning false
            // therefore stores and reports a change while the getter still answers true.
            set
            {
                if (value != _editPossible)
                {
                    _editPossible = value;
                    FireChanged("EditPossible");
                }
            }
        }


        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    FireChanged("Name");
                }
            }
        }

        public FieldSelectionFunction Function
        {
            get { return _function; }
            set
            {
                if (value != _function)
                {
                    _function = value;
                    FireChanged("Function");
                }
            }
        }

        public bool ShowInMore
        {
            get { return _showInMore; }
            set
            {
                if (value != _showInMore)
                {
                    _showInMore = value;
                    FireChanged("ShowInMore");
                }
            }
        }

        public bool ShowInViewer
        {
            get { return _showInViewer; }
            set
            {
                if (value != _showInViewer)
                {
                    _showInViewer = value;
                    FireChanged("ShowInViewer");
                }
            }
        }

        public bool WriteToHist
        {
            get { return _writeToHist; }
            set
            {
                if (value != _writeToHist)
                {
                    _writeToHist = value;
                    FireChanged("WriteToHist");
                }
            }
        }

        /// <summary>
        /// This is kept as a plain int, compared and reported like the other settings.
        /// </summary>
        public int FieldType
        {
            get { return _fieldType; }
            set
            {
                if (value != _fieldType)
                {
                    _fieldType = value;
                    FireChanged("FieldType");
                }
            }
        }

        /// <summary>
        /// Returns null when no name has been set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// EditPossible is read through its getter, so the target always receives true. The target
        /// reports a change for each differing field when it has a parent.
        /// </summary>
        public static void Copy(FieldSelectionItem from, FieldSelectionItem to)
        {
            to.EditAllowed = from.EditAllowed;
            to.EditPossible = from.EditPossible;
            to.FieldType = from.FieldType;
            to.Function = from.Function;
            to.Name = from.Name;
            to.ShowInMore = from.ShowInMore;
            to.ShowInViewer = from.ShowInViewer;
            to.WriteToHist = from.WriteToHist;
        }
    }

}
