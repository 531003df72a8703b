/*
 * Holds the sort settings, an active flag and an ordered list of SortField entries, and keeps each
 * entry linked to the same CatiSpecification parent as the collection. Creating, adding or
 * removing an entry updates that link and reports a "SortFields" change; toggling Active reports
 * "Active". There is no hold flag, so any change made after SetParent is reported.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Xml.Serialization;

    #endregion
    public class SortFieldsCollection
    {
        private CatiSpecification _parent;

        private bool _active;

        public SortFieldsCollection()
        {
            // Fields is assigned directly, so the constructor raises no event and a new instance
            // never has a null list.
            Fields = new List<SortField>();
        }

        #region Event Methods

        /// <summary>
        /// Existing entries are re-parented here; entries that arrive by assigning Fields get a
        /// parent only through this call.
        /// </summary>
        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
            if (this.Fields != null)
            {
                foreach (SortField sf in Fields)
                {
                    sf.SetParent(parent);
                }
            }
        }

        private void FireChanged(string propertyName = "")
        {
            if (_parent != null)
            {
                _parent.FireChanged(propertyName);
            }
        }

        #endregion

        public bool Active
        {
            get { return _active; }
            set
            {
                if (value != _active)
                {
                    _active = value;
                    this.FireChanged("Active");
                }
            }
        }

        public List<SortField> Fields { get; set; }

        /// <summary>
        /// With autoAdd false the entry is detached: it has no parent and is not in the list until
        /// it is passed to AddSortField.
        /// </summary>
        public SortField CreateSortField(bool autoAdd = true)
        {
            SortField sf = new SortField();
            if (autoAdd)
            {
                sf.SetParent(this._parent);
                this.Fields.Add(sf);
                this.FireChanged("SortFields");
            }

            return sf;
        }

        public void AddSortField(SortField sortField)
        {
            sortField.SetParent(this._parent);
            this.Fields.Add(sortField);
            this.FireChanged("SortFields");
        }

        /// <summary>
        /// Clearing the parent first means a removed entry no longer notifies; an entry not in the
        /// list returns false and raises nothing.
        /// </summary>
        public bool RemoveSortField(SortField sortField)
        {
            if (this.Fields.Contains(sortField))
            {
                sortField.SetParent(null);
                bool result = this.Fields.Remove(sortField);
                this.FireChanged("SortFields");
                return result;
            }

            return false;
        }
    }
}
