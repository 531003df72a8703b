using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// A NotifyChangeDataValue member can be used in a notify framework. It supports change notification and undo, and can therefore be used
  /// in a user-interface (for example with a data binding).
  /// </summary>
  public abstract class NotifyChangeDataValue : IDataValue, INotifyChange, IXmlSerializable
  {
    /// <summary>
    /// Created lazily in OldValue; stays null until the first undo snapshot or read.
    /// </summary>
    IDataValue _oldValue;

    /// <summary>
    /// The wrapped value; every read, write and serialization goes to it.
    /// </summary>
    protected internal abstract IDataValue MemberValue { get; }

    protected internal NotifyChangeDataValue()
    {
    }

    /// <summary>
    /// The old value
    /// </summary>
    /// <returns></returns>
    public IDataValue OldValue
    {
      get
      {
        // Created on first use with the same DataType as the member value, so Assign into it
        // matches types.
        if (_oldValue == null)
        {
          _oldValue = ValueFactory.CreateValue(DataType);
        }
        return _oldValue;
      }
    }

    internal AnswerStatus OldStatus
    {
      get { return OldValue.AnswerStatus; }
    }

    internal string OldSpecialAnswer
    {
      get { return OldValue.SpecialAnswer; }
    }

    protected internal void SetOldValue()
    {
      // Snapshot taken before each change; it feeds both change detection and RestoreValue.
      OldValue.Assign(MemberValue);
    }

    //We use assign to restore the old value, because this way we also remember the old special answers
    protected internal virtual void RestoreValue()
    {
      // RestoreValue restores only the last snapshot; a second call gives the same value, not an
      // earlier one.
      MemberValue.Assign(OldValue);
    }

    /// <summary>
    /// NotifyChange if the values are not equal
    /// </summary>
    /// <param name="changed"> </param>
    /// <param name="propertyName"></param>
    protected internal void NotifyChangeIfNeeded(bool changed, string propertyName="AnswerStatus")
    {
      // With the default property name, listeners are told "AnswerStatus" even for a value change.
      if (changed)
      {
        NotifyChange(propertyName);
      }
    }

    protected internal void NotifyChange(string propertyName="AnswerStatus")
    {
      NotifyChange(new PropertyChangedEventArgs(propertyName));
    }

    protected internal void NotifyChange(PropertyChangedEventArgs e)
    {
      // The null check lets the event be raised when nobody has subscribed.
      if (Changed != null)
      {
        Changed(this, e);
      }
    }

    ///<summary>
    /// The answer has changed
    ///</summary>
    public event EventHandler<PropertyChangedEventArgs> Changed;

    /// <summary>
    /// The datatype of the value
    /// </summary>
    /// <returns></returns>
    public DataType DataType
    {
      get { return MemberValue.DataType; }
    }

    public virtual void Assign(ICoreDataValue value)
    {
      Assign(value, true);
    }

    public virtual void Assign(string untypedValue)
    {
      Assign(untypedValue, true);
    }

    public void Clear()
    {
      Clear(true);
    }

    /// <summary>
    /// Order matters: snapshot first, then change, then compare with the snapshot to decide whether
    /// to notify.
    /// </summary>
    protected internal virtual void Clear(bool notifyChange)
    {
      SetOldValue();
      MemberValue.Clear();
      if (notifyChange)
      {
        // Skipped when notifyChange is false, but the snapshot is still taken, so undo keeps
        // working.
        NotifyValueChangeIfNeeded();
      }
    }

    protected internal virtual void Assign(ICoreDataValue value, bool notifyChange)
    {
      SetOldValue();
      MemberValue.Assign(value);
      if (notifyChange)
      {
        NotifyValueChangeIfNeeded();
      }
    }

    protected internal virtual void Assign(string untypedValue, bool notifyChange)
    {
      SetOldValue();
      MemberValue.Assign(untypedValue);
      if (notifyChange)
      {
        NotifyValueChangeIfNeeded();
      }
    }

    protected internal void NotifyValueChangeIfNeeded()
    {
      // Compared through Equals against the snapshot, so assigning an equal value raises no event.
      NotifyChangeIfNeeded(!this.Equals(OldValue));
    }

    /// <summary>
    /// Get or set status of value
    /// </summary>
    /// <returns>status</returns>
    public virtual AnswerStatus AnswerStatus
    {
      get { return MemberValue.AnswerStatus; }
      set
      {
        // A snapshot is taken even if the status stays the same; only a real status difference
        // raises the event.
        SetOldValue();
        MemberValue.AnswerStatus = value;
        NotifyChangeIfNeeded(OldStatus!=AnswerStatus);
      }
    }
    
    /// <summary>
    /// Special answer. Returns empty string in case of no special answeror answer status Ok
    /// </summary>
    public string SpecialAnswer
    {
      get { return MemberValue.SpecialAnswer; }
      set { SetSpecialAnswer(value, true, true); }
    }

    protected internal virtual void SetSpecialAnswer(string value, bool notifyChange, bool updateOldValue)
    {
      // With updateOldValue false, the earlier snapshot stays in place, so a caller can combine
      // this with a value change and undo both together.
      if (updateOldValue)
      {
        SetOldValue();
      }
      MemberValue.SpecialAnswer = value;
      if (notifyChange)
      {
        // Only the special answer text is compared here, not the value.
        NotifyChangeIfNeeded(OldSpecialAnswer != SpecialAnswer);
      }
    }

    public virtual bool Equals(ICoreDataValue value)
    {
      return MemberValue.Equals(value);
    }

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      DataConvert.ReadXml(reader, MemberValue);
    }

    public void ReadXml(XmlReader reader, bool isOptional)
    {
      DataConvert.ReadXml(reader, MemberValue, isOptional);
    }

    public void WriteXml(XmlWriter writer)
    {
      DataConvert.WriteXml(writer, MemberValue);
    }

    public void WriteXml(XmlWriter writer, bool onlyWhenNotEmpty)
    {
      // The third argument is fixed to false; only onlyWhenNotEmpty depends on the caller.
      DataConvert.WriteXml(writer, MemberValue,false,onlyWhenNotEmpty);
    }

    public virtual bool IsOutOfRange
    {
      get { return MemberValue.IsOutOfRange; }
    }
  }
}
