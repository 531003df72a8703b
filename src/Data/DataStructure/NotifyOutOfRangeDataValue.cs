using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// A NotifyOutOfRangeDataValue member can be used in a notify framework. 
  /// It supports change notification and undo, and can therefore be used in a user-interface (for example with a data binding). 
  /// It also supports storing of out of range data.
  /// </summary>
  public abstract class NotifyOutOfRangeDataValue : NotifyChangeDataValue
  {
    /// <summary>
    /// Subclasses update the special answers allowed for this value after it has been built.
    /// </summary>
    internal abstract void UpdateAllowedSpecialAnswers(ISpecialAnswerCollection allowedSpecialAnswers);

    public event EventHandler<OutOfRangeEventArgs> OutOfRangeValueAssigned;

    /// <summary>
    /// Should be called when out of rang value has been assigned
    /// </summary>
    /// <param name="outOfRangeValue"></param>
    public void NotifyOutOfRangeValueAssigned(ICoreDataValue outOfRangeValue)
    {
      // With no subscribers the out-of-range value is dropped without any error.
      if (OutOfRangeValueAssigned != null)
      {
        OutOfRangeValueAssigned(this,new OutOfRangeEventArgs(outOfRangeValue));
      }
    }

    /// <summary>
    /// Should be called when out of rang value of a field has been assigned
    /// </summary>
    /// <param name="outOfRangeValue"></param>
    /// <param name="field"></param>
    public void NotifyOutOfRangeValueAssigned(ICoreDataValue outOfRangeValue, IField field)
    {
      if (OutOfRangeValueAssigned != null)
      {
        // Same as the overload above, but also passes the field, so a handler can tell which field
        // got the value.
        OutOfRangeValueAssigned(this, new OutOfRangeEventArgs(outOfRangeValue, field));
      }
    }

    /// <summary>
    /// Returns false instead of throwing when the value cannot be assigned; StringValue overrides
    /// this to truncate long strings.
    /// </summary>
    internal abstract bool TryAssign(ICoreDataValue value);

    public abstract string KeyValue { get;}

    public abstract bool IsValid(ICoreDataValue value);

    /// <summary>
    /// padToFieldLength pads the key to the field length when true.
    /// </summary>
    public abstract string GetKeyValue(bool padToFieldLength = false);
  }

  /// <summary>
  /// Carries the rejected value and, when known, the field it was meant for; Field is null in the
  /// one-argument form.
  /// </summary>
  public class OutOfRangeEventArgs : EventArgs
  {
    ICoreDataValue _outOfRangeValue;
    public ICoreDataValue OutOfRangeValue
    {
      get { return _outOfRangeValue; }
    }

    IField _field;
    public IField Field
    {
      get { return _field; }
    }

    public OutOfRangeEventArgs(ICoreDataValue outOfRangeValue)
      :this(outOfRangeValue,null)
    {
    }

    public OutOfRangeEventArgs(ICoreDataValue outOfRangeValue, IField field)
    {
      _outOfRangeValue = outOfRangeValue;
      _field = field;
    }
  }
}
