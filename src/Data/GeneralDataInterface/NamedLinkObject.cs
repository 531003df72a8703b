/*
 * Adds a Name to LinkObject. A null or whitespace name is stored as an empty string, and every set
 * notifies and flags the owning interface Changed, even when the value is unchanged.
 */
#region Using Directives

using System;

#endregion

namespace PritaNor.Blaise.Data.GeneralDataInterface
{
  /// <summary>
  /// Object with name and which notifies Property changes.
  /// </summary>
  public abstract class NamedLinkObject : LinkObject, INamedLinkObject
  {
    #region Member Variables

    /// <summary>
    /// Starts empty rather than null; subclasses that override Name, such as DbProviderFactory,
    /// bypass this normalization.
    /// </summary>
    protected string _name = string.Empty;
    #endregion

    #region Constructors
    
    internal NamedLinkObject(DataInterfaceBase dataInterface, object parent)
      : base(dataInterface, parent)
    {}

    internal NamedLinkObject() { }
    #endregion
        
    #region Properties
    
    public virtual string Name
    {
      get { return _name; }
      set
      {
        if (string.IsNullOrWhiteSpace(value))
        {
          _name = string.Empty;
        }
        else
        {                    
           _name = value;
        }
        this.OnPropertyChanged("Name");
      }
    }
    #endregion
  }
}
