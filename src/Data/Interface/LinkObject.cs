using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// Object of a data interface that knows its owner and notifies property changes.
    /// </summary>
    [Serializable]
    public abstract class LinkObject : INotifyPropertyChanged
    {
        #region Private fields

        internal DataInterface _dataInterface;

        internal object _parent;

        #endregion Private fields

        #region Constructors

        internal LinkObject()
        {
        }

        internal LinkObject(DataInterface dataInterface, object parent)
        {
            _dataInterface = dataInterface;
            _parent = parent;
        }

        #endregion Constructors

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// The data interface this object belongs to; an object made before it was added takes the
        /// data interface of its parent.
        /// </summary>
        public DataInterface DataInterface
        {
            get
            {
                if (_dataInterface == null && _parent is LinkObject)
                {
                    return (_parent as LinkObject).DataInterface;
                }
                return _dataInterface;
            }
        }

        #endregion Properties

        #region Methods

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
            DataInterface dataInterface = this.DataInterface;
            if (dataInterface != null)
            {
                //Any change in a LinkObject, flags the DataInterface as being changed.
                dataInterface.Changed = true;
            }
        }

        /// <summary>
        /// The nearest owner of the given type, found through the parents.
        /// </summary>
        internal T GetOwner<T>() where T : class
        {
            object parent = _parent;
            while (parent != null && !(parent is T))
            {
                parent = (parent is LinkObject) ? (parent as LinkObject)._parent : null;
            }
            return parent as T;
        }

        #endregion Methods
    }
}
