/*
 * Represents one sort key, a field name with a sort order, and forwards each real change to the
 * owning CatiSpecification once SetParent has linked it. IsAscending is derived from SortOrder and
 * left out of XML.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    #region Using Directives

    using System.Xml.Serialization;

    #endregion
    public class SortField
    {
        private CatiSpecification _parent;

        private string _name;

        private int _sortOrder;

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

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    this.FireChanged("Name");
                }
            }
        }

        public int SortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                if (value != _sortOrder)
                {
                    _sortOrder = value;
                    this.FireChanged("SortOrder");
                }
            }
        }

        /// <summary>
        /// Computed on each read and marked XmlIgnore, so it is not serialized. Only a SortOrder of
        /// 0 counts as ascending; any other value, such as 1 or -1, gives false.
        /// </summary>
        [XmlIgnore]
        public bool IsAscending
        {
            get { return SortOrder == 0; }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Goes through the setters, so differing values fire on the target's parent; the parent
        /// itself is not copied.
        /// </summary>
        public static void Copy(SortField from, SortField to)
        {
            to.SortOrder = from.SortOrder;
            to.Name = from.Name;
        }
    }
}
