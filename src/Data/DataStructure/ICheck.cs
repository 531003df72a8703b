/*
 * Declares the read-only contracts through which a record's checks are exposed. These cover a
 * single check, check collections, arrays of checks, base checks with their error identifier and
 * involved fields, and failed checks. They also include the settings that check and expression
 * evaluation reads. Single checks and collections can each write themselves to XML under an
 * XmlRecordWriteMode.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Data.DataStructure
{
  public interface ICheck
  {
    ICheckInformation Definition { get; }
    string FullName { get; }
    /// <summary>
    /// This RouteStatus property is typed CheckStatus, not the RouteStatus enum, so a check reports
    /// Relevant, Incomputable, Irrelevant or Unspecified.
    /// </summary>
    CheckStatus RouteStatus { get; }
    void WriteXml(XmlWriter writer, XmlRecordWriteMode mode);
    string LocalID { get; }
    string ID { get; }
  }

  public interface ICheckCollection : IEnumerable<ICheck>
  {
    /// <summary>
    /// This returns an IEnumerator rather than an IEnumerable, so the caller steps through it with
    /// MoveNext and cannot use it directly in foreach.
    /// </summary>
    IEnumerator<ICheck> GetCreatedItems();
    IEnumerable<IBaseCheck> GetBaseChecks();
    void WriteXml(XmlWriter writer, XmlRecordWriteMode mode);
  }

  /// <summary>
  /// An array check is both a check and a collection of its element checks. Its MaxIndex is
  /// nullable, so null stands for no stated upper bound.
  /// </summary>
  public interface IArrayCheck : ICheck, ICheckCollection
  {
    ICheck this[int index] { get; }
    int MinIndex { get; }
    int? MaxIndex { get; }
  }

  /// <summary>
  /// A base check is also check data and serializes itself through IXmlSerializable, in addition to
  /// the mode-based WriteXml it gets from ICheck.
  /// </summary>
  public interface IBaseCheck : ICheck, ICheckData, IXmlSerializable
  {
    string ErrorIdent { get; }
    IInvolvedFieldCollection InvolvedFields { get; }
    string CustomEditFieldName { get; }
  }

  public interface IBaseCheckCollection : IEnumerable<IBaseCheck>
  {
    int Count { get; }
  }

  public interface IFailedCheck
  {
    string Name { get; }
    IBaseCheck Check { get; }
  }

  public interface IFailedCheckCollection : IEnumerable<IFailedCheck>
  {
    int Count { get; }
    IFailedCheck this[int index] { get; }
  }

  public interface IInvolvedField
  {
    string Name { get; }
    IDataField Field { get; }
  }

  public interface IInvolvedFieldCollection : IEnumerable<IInvolvedField>
  {
    int Count { get; }
    IInvolvedField this[int index] { get; }
  }

  public interface ICheckSettings
  {
    int ActiveLanguageIndex { get; set; }
    ParallelKind ActiveParallelKind { get; }
    string ActiveParallelName { get; set; }
    string DataEntrySettingsName { get; set; }
    RouteInformationSource ExpressionRouteInformationSource { get; }
    ExpressionEvaluationBehaviour ExpressionEvaluationBehaviour { get; }
    RouteInformationSource ReachabilityRouteInformationSource { get; }
    bool IsCawi { get; set; }
    bool IsCati { get; set; }
    string TracePath { get; }
    CompareEvaluationBehaviour CompareEvaluationBehaviour { get; }
    IDataEntrySettings CurrentDataEntrySettings { get; }
    Random Random { get; }
  }
}
