/*
 * Maps a field of the main data model to a field of a treatment data model, with flags for
 * automatic display and for passing the value back. Setters report changes to an attached
 * CatiSpecification. Clone and Copy duplicate the four values.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class FieldMapping
    {
        private CatiSpecification _parent;
        private string _mainDatamodelFieldName;
        private string _treatmentDatamodelFieldName;
        private bool _autoShow;
        private bool _passValueBack;

        internal void SetParent(CatiSpecification parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// The parameterless constructor leaves both names null and both flags false.
        /// </summary>
        public FieldMapping()
        {
           
        }

        /// <summary>
        /// Writes the fields directly rather than through the setters, so construction never
        /// reports a change, even though no parent is attached yet anyway.
        /// </summary>
        public FieldMapping(string mainDatamodelFieldName, string treatmentDatamodelFieldName, 
            bool autoShow = false, bool passValueBack = false)
        {
            _mainDatamodelFieldName = mainDatamodelFieldName;
            _treatmentDatamodelFieldName = treatmentDatamodelFieldName;
            _autoShow = autoShow;
            _passValueBack = passValueBack;
        }

        /// <summary>
        /// There is no hold flag here. Once a parent is set, every effective setter call reports.
        /// </summary>
        private void FireChanged(string propertyName = "")
        {
            if (_parent != null)
            {
                _parent.FireChanged(propertyName);
            }
        }


        /// <summary>
        /// Names are compared with the string != operator, so it is by value. Setting null over
        /// null is a no-op, while "" over null counts as a change.
        /// </summary>
        public string MainDatamodelFieldName
        {
            get { return _mainDatamodelFieldName; }
            set
            {
                if (value != _mainDatamodelFieldName)
                {
                    _mainDatamodelFieldName = value;
                    FireChanged("MainDatamodelFieldName");
                }
            }
        }

        public string TreatmentDatamodelFieldName
        {
            get { return _treatmentDatamodelFieldName; }
            set
            {
                if (value != _treatmentDatamodelFieldName)
                {
                    _treatmentDatamodelFieldName = value;
                    FireChanged("TreatmentDatamodelFieldName");
                }
            }
        }

        public bool AutoShow
        {
            get { return _autoShow; }
            set
            {
                if (value != _autoShow)
                {
                    _autoShow = value;
                    FireChanged("AutoShow");
                }
            }
        }

        public bool PassValueBack
        {
            get { return _passValueBack; }
            set
            {
                if (value != _passValueBack)
                {
                    _passValueBack = value;
                    FireChanged("PassValueBack");
                }
            }
        }

        /// <summary>
        /// The clone starts with no parent, so its initializer setters report nothing and later
        /// edits to the clone stay unreported until SetParent is called on it.
        /// </summary>
        public FieldMapping Clone()
        {
            return new FieldMapping
            {
                AutoShow = AutoShow, 
                MainDatamodelFieldName = MainDatamodelFieldName, 
                TreatmentDatamodelFieldName = TreatmentDatamodelFieldName, 
                PassValueBack = PassValueBack 
            };
        }

        /// <summary>
        /// Assigns through the setters of the target, so an attached target reports one change for
        /// each field that actually differs. Either argument being null throws
        /// NullReferenceException.
        /// </summary>
        public static void Copy(FieldMapping from, FieldMapping to)
        {
            to.AutoShow = from.AutoShow;
            to.MainDatamodelFieldName = from.MainDatamodelFieldName;
            to.PassValueBack = from.PassValueBack;
            to.TreatmentDatamodelFieldName = from.TreatmentDatamodelFieldName;
        }
    }
}
