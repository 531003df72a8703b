/*
 * Holds the select filter: whether it is active, at which points it applies, its expression text,
 * and its list of SelectField entries. SetParent links the collection and every field already in
 * the list to the same CatiSpecification. The Create, Add and Remove methods keep that link in
 * step as fields enter or leave the list, and each reports a "SelectFields" change. Scalar setters
 * report their own property name, except while the constructor holds events, and UsedFields
 * filters the list by function code.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    #endregion
    public class SelectFieldsCollection
    {
        private CatiSpecification _parent;

        private bool _holdEvents;

        private bool _active;

        private bool _applyAfterDial;

        private bool _applyDuringAutoGet;

        private bool _applyDuringGet;

        private string _selectExpression;

        #region Event Methods

        /// <summary>
        /// Fields placed in the list by assigning the Fields property get no parent until this
        /// method runs again, so call it after replacing the list.
        /// </summary>
        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
            if (this.Fields != null)
            {
                foreach (SelectField sf in Fields)
                {
                    sf.SetParent(parent);
                }
            }
        }

        private void FireChanged(string propertyName = "")
        {
            if (_parent != null && _holdEvents == false)
            {
                _parent.FireChanged(propertyName);
            }
        }

        #endregion

        public SelectFieldsCollection()
        {
            // Events are held while the defaults are set; SelectExpression starts as an empty
            // string rather than null.
            try
            {
                _holdEvents = true;
                this.Fields = new List<SelectField>();
                this.SelectExpression = string.Empty;
                this.Active = false;
            }
            finally
            {
                _holdEvents = false;
            }
        }
        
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
        
        public bool ApplyAfterDial
        {
            get { return _applyAfterDial; }
            set
            {
                if (value != _applyAfterDial)
                {
                    _applyAfterDial = value;
                    this.FireChanged("ApplyAfterDial");
                }
            }
        }
        
        public bool ApplyDuringAutoGet
        {
            get { return _applyDuringAutoGet; }
            set
            {
                if (value != _applyDuringAutoGet)
                {
                    _applyDuringAutoGet = value;
                    this.FireChanged("ApplyDuringAutoGet");
                }
            }
        }
        
        public bool ApplyDuringGet
        {
            get { return _applyDuringGet; }
            set
            {
                if (value != _applyDuringGet)
                {
                    _applyDuringGet = value;
                    this.FireChanged("ApplyDuringGet");
                }
            }
        }
        
        public string SelectExpression
        {
            get { return _selectExpression; }
            set
            {
                if (value != _selectExpression)
                {
                    _selectExpression = value;
                    this.FireChanged("SelectExpression");
                }
            }
        }

        public List<SelectField> Fields { get; set; }

        /// <summary>
        /// With autoAdd false the field is returned with no parent and no list entry, so its
        /// changes notify nobody until it is passed to AddSelectField.
        /// </summary>
        public SelectField CreateSelectField(bool autoAdd = true)
        {
            SelectField sf = new SelectField();
            if (autoAdd)
            {
                sf.SetParent(this._parent);
                this.Fields.Add(sf);
                this.FireChanged("SelectFields");
            }

            return sf;
        }

        /// <summary>
        /// There is no duplicate check, so adding the same field twice lists it twice.
        /// </summary>
        public void AddSelectField(SelectField selectField)
        {
            selectField.SetParent(this._parent);
            this.Fields.Add(selectField);
            this.FireChanged("SelectFields");
        }

        /// <summary>
        /// The parent is cleared before removal so the detached field stops notifying; a field not
        /// in the list returns false and raises no event.
        /// </summary>
        public bool RemoveSelectField(SelectField selectField)
        {
            if (this.Fields.Contains(selectField))
            {
                selectField.SetParent(null);
                bool result = this.Fields.Remove(selectField);
                this.FireChanged("SelectFields");
                return result;
            }

            return false;
        }

        /// <summary>
        /// Returns a new list of the fields whose Func is 1; changing that list leaves Fields as it
        /// is.
        /// </summary>
        public List<SelectField> UsedFields()
        {
            return this.Fields.Where(sf => sf.Func == 1).ToList();
        }
    }
}
