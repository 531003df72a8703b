/*
 * Declares the contracts for named data objects in a record and the optional abilities they can
 * offer. These include indexed arrays, collections that add or look up items by name under a
 * CheckMode, field properties with change events, and value owners. They also cover assign,
 * equality and keep operations that take check settings. Change notification uses EventHandler
 * events that carry PropertyChangedEventArgs or FieldChangedEventArgs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
  public interface IDataObject : IExpression
  {
    NamedDataObjectKind ObjectKind { get; }
  }

  public interface INamedDataArray
  {
    IDataObject GetItem(int index);
    int MinIndex { get; }
    int? MaxIndex { get; }
  }

  public interface INamedDataObjectCollection
  {
    INamedDataObject AddItem(IObjectDefinition definition, CheckMode mode);
    INamedDataObject GetItem(string name, CheckMode mode, bool mustExist);
  }

  public interface IFieldProperty : IPropertyData, INamedDataObject, IIdentifiableObject, IDataObject, IExpression
  {
    IFieldPropertyDefinition Definition { get; }
    event EventHandler<PropertyChangedEventArgs> Changed;
  }

  public interface IFieldPropertyCollection : IEnumerable<IFieldProperty>
  {
    int Count { get; }
    int IndexOf(string name);
    IFieldProperty this[int index] { get; }
    IFieldProperty GetItem(string name);
    event EventHandler<PropertyChangedEventArgs> Changed;
    /// <summary>
    /// Added passes the new IFieldProperty itself as the event argument, not an EventArgs subclass.
    /// </summary>
    event EventHandler<IFieldProperty> Added;
  }

  public interface IDataValueOwner
  {
    IDataValue GetValue(ICheckSettings settings);
    DataType GetDataType();
    bool Assign(ICoreDataValue value);
    void Clear();
  }

  public interface INotifyChange
  {
    event EventHandler<PropertyChangedEventArgs> Changed;
  }

  public interface INotifyFieldChange
  {
    event EventHandler<FieldChangedEventArgs> Changed;
  }

  public interface IParameterInformation
  {
    ParameterUsage Usage { get; }
    string Name { get; }
    IBaseType BlaiseType { get; }
  }

  public interface ISupportAssign
  {
    /// <summary>
    /// ISupportAssign and ISupportKeep take the concrete CheckSettings class, while ISupportEquals
    /// and IDataValueOwner take ICheckSettings. A caller that holds only the interface can compare
    /// objects but cannot assign or keep them.
    /// </summary>
    bool Assign(IDataObject source, CheckSettings settings, KeepUsage applyKeep);
  }

  public interface ISupportEquals
  {
    bool Equals(IDataObject source, ICheckSettings settings);
  }

  public interface ISupportKeep
  {
    void Keep(CheckSettings settings);
  }

  public interface IUserDefinedFunction : IProcedure
  {
    /// <summary>
    /// Eval takes two argument collections of different types: this namespace's
    /// IExpressionCollection, and the Meta.Runtime.Expressions one, which is written out in full to
    /// tell them apart.
    /// </summary>
    IDataValue Eval(CheckSettings checksettings, IExpressionCollection arguments, PritaNor.Blaise.Meta.Runtime.Expressions.IExpressionCollection definedArguments);
  }
}
