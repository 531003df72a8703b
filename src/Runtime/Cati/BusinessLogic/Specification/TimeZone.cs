namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    /// <summary>
    /// Time zone
    /// </summary>
    public class TimeZone
    {
        
        /// <summary>
        /// Change events go to the owning specification; with no parent set, edits raise no events.
        /// </summary>
        private CatiSpecification _parent;
        private string _code;
        private string _name;

        /// <summary>
        /// A time zone has no children, so only its own parent reference is set.
        /// </summary>
        internal void SetParent(CatiSpecification parent)
        {
            this._parent = parent;
        }

        /// <summary>
        /// Fires the changed.
        /// </summary>
        private void FireChanged(string propertyName = "")
        {
            if (_parent != null)
            {
                _parent.FireChanged(propertyName);
            }
        }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code
        {
            get
            {
                return _code;
            }
            // Assigning the same value raises no event, so repeated assignments stay silent.
            set
            {
                if (value != _code)
                {
                    _code = value;
                    FireChanged("Code");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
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
                    FireChanged("Name");
                }
            }
        }

        /// <summary>
        /// Copies the specified from.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public static void Copy(TimeZone from, TimeZone to)
        {
            // Runs through the setters, so an attached target raises one event per changed field.
            to.Code = from.Code;
            to.Name = from.Name;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Shown by its code, which may be null.
            return this.Code;
        }
    }
}
