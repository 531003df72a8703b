/*
 * Pairs a group number and name. Changes to either are reported to an attached CatiSpecification.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class Group
    {
        private CatiSpecification _parent;
        private int _id;
        private string _name;

        internal void SetParent(CatiSpecification parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Nothing is held back, so any effective change to Id or Name reports as soon as a parent
        /// is set.
        /// </summary>
        private void FireChanged(string propertyName = "")
        {
            if (_parent != null)
            {
                _parent.FireChanged(propertyName);
            }
        }

        public int Id
        {
            get { return _id; }
            set
            {
                if (value != _id)
                {
                    _id = value;
                    FireChanged("Id");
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
    }
}
