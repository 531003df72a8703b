using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PritaNor.Blaise.Data.GeneralDataInterface
{
  /// <summary>
  /// Object that notifies property changes.
  /// </summary>
  public abstract class LinkObject : INotifyPropertyChanged
  {
    #region Member Variables
    /// <summary>
    /// When set, every property change on this object sets Changed on the owning data interface.
    /// </summary>
    internal DataInterfaceBase _dataInterface;

    internal object _parent;
    #endregion

    #region Constructors
    
    internal LinkObject()
    {
    }

    internal LinkObject(DataInterfaceBase dataInterface, object parent)
    {
      _dataInterface = dataInterface;
      _parent = parent;
    }
        
    #endregion
        
    #region Events
    
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion
        
    #region Methods
    /// <summary>
    /// When called from a property setter without an argument, CallerMemberName supplies the
    /// setter's property name.
    /// </summary>
    public void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      // Make a temporary copy of the event to avoid possibility of
      // a race condition if the last subscriber unsubscribes
      // immediately after the null check and before the event is raised.
      PropertyChangedEventHandler handler = this.PropertyChanged;

      // Event will be null if there are no subscribers
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
      // Changed is set even when no handler is subscribed. During ReadXml the Changed setter
      // forces it back to false.
      if (_dataInterface != null)
      {
        //Any change in a LinkObject, flags the DataInterface as being changed.
        _dataInterface.Changed = true;
      }
    }
    #endregion
  }
}
