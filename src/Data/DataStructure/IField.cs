/*
 * Declares the field contracts of a record. These cover route items with a full name and route
 * status, plain fields, and arrays of fields. They also cover block fields, which hold fields,
 * checks and groups, and data fields, which hold a value along with failed checks, properties and
 * lookup data. Groups of route items list their fields and nested groups.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Data.DataStructure
{
  public interface IRouteItem
  {
    string FullName { get; }
    RouteStatus RouteStatus { get; }
  }

  public interface IField : IRouteItem
  {
    IFieldInformation Definition { get; }
    string LocalName { get; }
    string HierarchicalName { get; }
    /// <summary>
    /// WriteXml takes a DataObjectKind, Field or Check, and a FieldKind filter as well as the write
    /// mode, so a single call can be narrowed in both ways.
    /// </summary>
    void WriteXml(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, FieldKind fieldKindFilter);
    string LocalID { get; }
    string ID { get; }
    /// <summary>
    /// PreviousLocalRouteStatus uses the same RouteStatus enum as the RouteStatus property
    /// inherited from IRouteItem.
    /// </summary>
    RouteStatus PreviousLocalRouteStatus { get; }
  }

  public interface IFieldCollection : IEnumerable<IField>
  {
    IEnumerator<IField> GetCreatedItems();
    IEnumerable<IDataField> GetDataFields();
    IEnumerable<IDataField> GetAllDataFields();
    void WriteXml(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, FieldKind FieldKindFilter);
  }

  /// <summary>
  /// An array field is itself a field collection, so its elements are reached with the same members
  /// as any IFieldCollection. A null MaxIndex means no upper bound is stated.
  /// </summary>
  public interface IArrayField : IField, IRouteItem, IFieldCollection
  {
    IField this[int index] { get; }
    int MinIndex { get; }
    int? MaxIndex { get; }
    IBaseType MemberType { get; }
  }

  public interface IBlockField : IField, IRouteItem
  {
    IFieldCollection Fields { get; }
    ICheckCollection Checks { get; }
    IGroupCollection Groups { get; }
    bool HasChildren { get; }
    IField GetField(string name);
    ICheck GetCheck(string name);
    IField GetFieldByID(string id);
    ICheck GetCheckByID(string id);
    IEnumerable<IField> GetDirectFields();
    IEnumerable<IGroup> GetDirectGroups();
    bool TryGetField(string name, out IField field);
  }

  public interface IDataField : IField, IRouteItem, IFieldData, IXmlSerializable
  {
    IFailedCheckCollection FailedChecks { get; }
    IFieldPropertyCollection FieldProperties { get; }
    bool IsRequired { get; }
    ICoreDataValue OutOfRangeValue { get; }
    EditMode EditMode { get; }
    ILookupInformation LookupInformation { get; }
    /// <summary>
    /// The lookup record is passed as a sequence of IFieldData, the same shape that
    /// IDataRecord.Assign accepts.
    /// </summary>
    void SetLookupRecord(IEnumerable<IFieldData> lookupData);
    bool IsPrimaryKeyField { get; }
    bool IsVisited { get; }
  }

  public interface IDataFieldCollection : IEnumerable<IDataField>
  {
    IEnumerable<IFieldData> GetFieldData();
    int Count { get; }
  }

  public interface IGroup : IRouteItem
  {
    IGroupDefinition Definition { get; }
    IEnumerable<IField> GetFields();
    IEnumerable<IGroup> GetGroups();
  }
}
