/*
 * Abstract base that adds a Name to LinkObject. Blank names are stored as the empty string, and
 * OnPropertyChanged is called on every assignment.
 */
using System;
using PritaNor.Blaise.Data.DataStructure;
using System.ComponentModel;

namespace PritaNor.Blaise.Data.Interface
{
    public abstract class NamedLinkObject : LinkObject, INamedLinkObject, INotifyPropertyChanged
    {
        #region Private fields

        /// <summary>
        /// Subclasses that write this field directly bypass the normalisation and the change
        /// notification done in the Name setter.
        /// </summary>
        protected String _name = String.Empty;

        #endregion Private fields



        #region Constructors

        internal NamedLinkObject(DataInterface dataInterface, object parent)
            : base(dataInterface, parent)
        {
        }

        internal NamedLinkObject()
        {
        }

        #endregion Constructors

        #region Virtual Properties

        public virtual string Name
        {
            get { return _name; }
            set
            {
                // Null, empty and whitespace-only values all become the empty string, so Name
                // never returns null.
                if (String.IsNullOrWhiteSpace(value))
                {
                    _name = String.Empty;
                }
                else
                {
                    _name = value;
                }
                OnPropertyChanged("Name");
            }
        }

        #endregion
    }
}
