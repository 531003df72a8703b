/*
 * Holds one interviewer's settings (name, user id, main group index, presence flag and group list)
 * and reports each scalar change to the owning CatiSpecification once SetParent has linked it.
 * Each scalar setter stores the value only when it differs, then calls FireChanged. FireChanged
 * passes the property name to the parent unless no parent is set or events are held. The
 * constructor holds events while it creates the empty group list and sets IsPresent to true. Group
 * list edits through AddGroup and RemoveGroup raise no notification.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    #region Using Directives
    using System.Collections.Generic;
    using System.Xml.Serialization;

    #endregion
    public class Interviewer
    {
        private CatiSpecification _parent;

        /// <summary>
        /// True only inside the constructor, so the default assignments there do not notify the
        /// parent; the finally block clears it even if a setter throws.
        /// </summary>
        private bool _holdEvents;

        private string _name;

        private int _userId;

        private int _mainGroupIndex;

        private bool _isPresent;

        #region Event Methods

        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
        }

        private void FireChanged(string propertyName = "")
        {
            if (_parent != null && _holdEvents == false)
            {
                _parent.FireChanged(propertyName);
            }
        }

        #endregion

        public Interviewer()
        {
            try
            {
                _holdEvents = true;
                this.Groups = new List<Group>();
                this.IsPresent = true;
            }
            finally
            {
                _holdEvents = false;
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

        public int UserId
        {
            get { return _userId; }
            set
            {
                if (value != _userId)
                {
                    _userId = value;
                    FireChanged("_userId");
                }
            }
        }

        public int MainGroupIndex
        {
            get { return _mainGroupIndex; }
            set
            {
                if (value != _mainGroupIndex)
                {
                    _mainGroupIndex = value;
                    FireChanged("MainGroupIndex");
                }
            }
        }

        public List<Group> Groups { get; set; }

        /// <summary>
        /// A null group is ignored rather than added; duplicates are not checked, so the same group
        /// can appear in the list twice.
        /// </summary>
        public void AddGroup(Group group)
        {
            if (group != null)
            {
                this.Groups.Add(group);
            }
        }

        /// <summary>
        /// List.Remove drops only the first matching entry, so a group added twice stays in the
        /// list once.
        /// </summary>
        public void RemoveGroup(Group group)
        {
            if (this.Groups.Contains(group))
            {
                this.Groups.Remove(group);
            }
        }

        public bool IsPresent
        {
            get { return _isPresent; }
            set
            {
                if (value != _isPresent)
                {
                    _isPresent = value;
                    FireChanged("IsPresent");
                }
            }
        }
    }
}
