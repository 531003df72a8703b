/*
 * Describes one field used in a select filter (its name, type, function code, inclusion flag and
 * values text) and forwards each real change to the owning CatiSpecification once a parent is set.
 * It has no hold flag, so every differing assignment notifies a parent that is set. Copy transfers
 * all five properties through the setters.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    #region Using Directives

    using System.Xml.Serialization;

    #endregion
    public class SelectField
    {
        private CatiSpecification _parent;

        private int _func;

        private bool _include;

        private string _name;

        private int _type;

        private string _values;

        #region Event Methods

        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
        }

        /// <summary>
        /// Without a parent the change is stored but reported nowhere; fields created with autoAdd
        /// false behave this way until they are added.
        /// </summary>
        private void FireChanged(string propertyName = "")
        {
            if (_parent != null)
            {
                _parent.FireChanged(propertyName);
            }
        }

        #endregion
        public int Func
        {
            get { return _func; }
            set
            {
                if (value != _func)
                {
                    _func = value;
                    this.FireChanged("Func");
                }
            }
        }

        public bool Include
        {
            get { return _include; }
            set
            {
                if (value != _include)
                {
                    _include = value;
                    this.FireChanged("Include");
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
                    this.FireChanged("Name");
                }
            }
        }

        public int Type
        {
            get { return _type; }
            set
            {
                if (value != _type)
                {
                    _type = value;
                    this.FireChanged("Type");
                }
            }
        }

        public string Values
        {
            get { return _values; }
            set
            {
                if (value != _values)
                {
                    _values = value;
                    this.FireChanged("Values");
                }
            }
        }

        /// <summary>
        /// Returns Name, which is null for a field that was never named.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Assigns through the public setters, so each property that differs fires on the target's
        /// parent; the target keeps its own parent, which is not copied.
        /// </summary>
        public static void Copy(SelectField from, SelectField to)
        {
            to.Func = from.Func;
            to.Include = from.Include;
            to.Name = from.Name;
            to.Type = from.Type;
            to.Values = from.Values;
        }
    }
}
