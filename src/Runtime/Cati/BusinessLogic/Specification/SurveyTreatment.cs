/*
 * Ties one treatment of a survey to an instrument id and a parallel name, and keeps its list of
 * FieldMapping entries, each linking a main-datamodel field name to a treatment-datamodel field
 * name. Main field names are kept unique ignoring case. CreateFieldMapping throws or overwrites on
 * a clash depending on allowOverwrite, while AddFieldMapping skips the clash silently. Entries
 * added through these methods get the treatment's CatiSpecification parent, and each change is
 * reported as "FieldMappings". Callers can snapshot the list with CloneFieldMappings, restore it
 * silently with CancelFieldMapppingChanges, or report in-place edits with ConfirmFieldMappings.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    #region Using Directives

    using Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    #endregion
    public class SurveyTreatment
    {
        private CatiSpecification _parent;

        private Guid _instrumentId;

        private Treatment _treatment;

        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        private string _parallelName = string.Empty;

        /// <summary>
        /// Created with the instance, so the list is not null after either constructor; only
        /// assigning FieldMappings can make it null, and the two add paths below replace a null
        /// list with a new one.
        /// </summary>
        private List<FieldMapping> _fieldMappings = new List<FieldMapping>();

        public SurveyTreatment(Treatment treatment)
        {
            this._treatment = treatment;
        }

        /// <summary>
        /// Leaves Treatment at its type's default value and InstrumentId at Guid.Empty.
        /// </summary>
        public SurveyTreatment()
        {
        }

        #region Event Methods

        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
        }

        private void FireChanged(string propertyName = "")
        {
            if (_parent != null)
            {
                _parent.FireChanged(propertyName);
            }
        }

        #endregion

        public Guid InstrumentId
        {
            get { return _instrumentId; }
            set
            {
                if (value != _instrumentId)
                {
                    _instrumentId = value;
                    this.FireChanged("InstrumentId");
                }
            }
        }

        public Treatment Treatment
        {
            get
            {
                return _treatment;
            }

            set
            {
                if (value != _treatment)
                {
                    _treatment = value;
                    this.FireChanged("Treatment");
                }
            }
        }

        public string ParallelName
        {
            get
            {
                return _parallelName;
            }

            set
            {
                if (value != _parallelName)
                {
                    _parallelName = value;
                    this.FireChanged("ParallelName");
                }
            }
        }

        public List<FieldMapping> FieldMappings
        {
            get
            {
                return _fieldMappings;
            }

            set
            {
                // Compared by reference, so assigning a different list object fires even if its
                // contents match; edits made inside the current list fire nothing until
                // ConfirmFieldMappings is called.
                if (value != _fieldMappings)
                {
                    _fieldMappings = value;
                    this.FireChanged("FieldMappings");
                }
            }
        }

        /// <summary>
        /// Reports a FieldMappings change without altering anything, so edits made in place on the
        /// current list reach the parent.
        /// </summary>
        public void ConfirmFieldMappings()
        {
            this.FireChanged("FieldMappings");
        }

        /// <summary>
        /// Writes the field directly and bypasses the setter, so the restore raises no
        /// notification; the restored entries keep whatever parent they already had.
        /// </summary>
        public void CancelFieldMapppingChanges(List<FieldMapping> previousValue)
        {
            _fieldMappings = previousValue;
        }

        /// <summary>
        /// There is no duplicate check here, unlike the named overload; with autoAdd false the
        /// mapping is returned without a parent and outside the list.
        /// </summary>
        public FieldMapping CreateFieldMapping(bool autoAdd = true) 
        {
            FieldMapping fm = new FieldMapping();
            if (autoAdd)
            {
                fm.SetParent(_parent);
                _fieldMappings.Add(fm);
                this.FireChanged("FieldMappings");
            }

            return fm;
        }

        public FieldMapping CreateFieldMapping(string mainFieldName, string treatmentFieldName, bool autoShow = false, bool passValueBack = false, bool allowOverwrite = false, bool autoAdd = true)
        {
            if (this._fieldMappings == null)
            {
                this._fieldMappings = new List<FieldMapping>();
            }

            // The name match ignores case, so "Age" and "AGE" clash.
            if (!_fieldMappings.Any(x => x.MainDatamodelFieldName.Equals(mainFieldName, StringComparison.OrdinalIgnoreCase)))
            {
                // allowOverwrite is not passed to the mapping; with autoAdd false the mapping is
                // returned without a parent or list entry.
                FieldMapping fm = new FieldMapping(mainFieldName, treatmentFieldName, autoShow, passValueBack);
                if (autoAdd)
                {
                    fm.SetParent(_parent);
                    _fieldMappings.Add(fm);
                    this.FireChanged("FieldMappings");
                }

                return fm;
            }
            else if (allowOverwrite)
            {
                // Any has just found a match, so First cannot come back empty. Only the treatment
                // field name, AutoShow and PassValueBack are replaced; the main name keeps its
                // stored casing, and autoAdd has no effect on this branch.
                var fieldMapping = _fieldMappings.Where(x => x.MainDatamodelFieldName.Equals(mainFieldName, StringComparison.OrdinalIgnoreCase)).First();
                if (fieldMapping != null)
                {
                    fieldMapping.TreatmentDatamodelFieldName = treatmentFieldName;
                    fieldMapping.AutoShow = autoShow;
                    fieldMapping.PassValueBack = passValueBack;
                    this.FireChanged("FieldMappings");
                    return fieldMapping;
                }
            }
            else
            {
                // A clash without allowOverwrite is an error here, while AddFieldMapping ignores
                // the same clash.
                throw new ArgumentException(string.Format("Could not add field mapping because a field mapping with the main datamodel field name {0} already exists", mainFieldName));
            }

            return null;
        }

        public void AddFieldMapping(FieldMapping fieldMapping)
        {
            if (this._fieldMappings == null)
            {
                this._fieldMappings = new List<FieldMapping>();
            }

            // A clash leaves the list unchanged and raises nothing, so the caller gets no sign
            // that the mapping was skipped.
            if (!_fieldMappings.Any(x => x.MainDatamodelFieldName.Equals(fieldMapping.MainDatamodelFieldName, StringComparison.OrdinalIgnoreCase)))
            {
                fieldMapping.SetParent(_parent);
                _fieldMappings.Add(fieldMapping);
                this.FireChanged("FieldMappings");
            }
        }

        /// <summary>
        /// Matching ignores case. Returns false when the list is null or has no match; otherwise
        /// only the first match is removed, after it has been detached from the parent.
        /// </summary>
        public bool RemoveFieldMapping(string mainFieldName)
        {
            bool result = false;
            if (_fieldMappings != null && _fieldMappings.Any(x => x.MainDatamodelFieldName.Equals(mainFieldName, StringComparison.OrdinalIgnoreCase)))
            {
                var fieldMapping = _fieldMappings.Where(x => x.MainDatamodelFieldName.Equals(mainFieldName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (fieldMapping != null)
                {
                    fieldMapping.SetParent(null);
                    result = _fieldMappings.Remove(fieldMapping);
                    this.FireChanged("FieldMappings");
                }
            }

            return result;
        }

        /// <summary>
        /// Each entry comes from FieldMapping.Clone, and the list itself is new, so adding or
        /// removing entries in the result leaves this treatment's list as it is.
        /// </summary>
        public List<FieldMapping> CloneFieldMappings()
        {
            List<FieldMapping> clone = new List<FieldMapping>();

            foreach (var fieldMapping in _fieldMappings)
            {
                FieldMapping newOne = fieldMapping.Clone();
                clone.Add(newOne);
            }

            return clone;
        }

        #region virtual methods

        public override string ToString()
        {
            return this.Treatment.ToString();
        }

        /// <summary>
        /// Scalar properties go through the setters and fire on the target's parent when they
        /// differ. The mapping list is cleared in place and refilled with new FieldMapping objects
        /// built from four properties; these entries get no parent, and the refill raises no
        /// FieldMappings notification.
        /// </summary>
        public static void Copy(SurveyTreatment from, SurveyTreatment to)
        {
            to.InstrumentId = from.InstrumentId;
            to.Treatment = from.Treatment;
            to.ParallelName = from.ParallelName;
            to.FieldMappings.Clear();
            foreach (var fieldMapping in from.FieldMappings)
            {
                to.FieldMappings.Add(new FieldMapping()
                {
                    AutoShow = fieldMapping.AutoShow,
                    MainDatamodelFieldName = fieldMapping.MainDatamodelFieldName,
                    PassValueBack = fieldMapping.PassValueBack,
                    TreatmentDatamodelFieldName = fieldMapping.TreatmentDatamodelFieldName
                });
            }
        }

        #endregion
    }
}
