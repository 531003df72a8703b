/*
 * Declares the record contracts. A flat data record offers fields, checks, keys, validation
 * status, and XML and compressed-stream input and output. A hierarchical record adds rule
 * execution, groups, parallels, and lookup of fields and checks by ID. The hierarchical record is
 * also the main data owner: it supplies the check settings and resolves user-defined procedures
 * and functions from their definitions.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Data.DataStructure
{
  public interface IDataRecord : IXmlSerializable
  {
    IFieldCollection Fields { get; }
    ICheckCollection Checks { get; }
    IField GetField(string name);
    ICheck GetCheck(string name);
    ValidationStatus ValidationStatus { get; }
    string DataStream { get; set; }
    void Clear();
    void ClearData();
    /// <summary>
    /// The four Assign overloads let a record load from a stored record, another record, an update
    /// record, or a plain sequence of field data.
    /// </summary>
    void Assign(IStoredRecord storedRecord);
    void Assign(IDataRecord dataRecord);
    void Assign(IUpdateRecord dataRecord);
    void Assign(IEnumerable<IFieldData> data);
    IPreparedDatamodel DataModel { get; }
    IKeyCollection Keys { get; }
    void WriteXml(XmlWriter writer, XmlRecordWriteMode mode);
    void ReadCompressedData(Stream sourceStream);
    void WriteCompressedData(Stream targetStream);
    FormStatus FormStatus { get; set; }
    string ActiveMode { get; set; }
    IPreparedDatamodel DatamodelInstance { get; }
    /// <summary>
    /// TryGetField follows the Try pattern and reports through its return value whether the field
    /// was found, unlike GetField.
    /// </summary>
    bool TryGetField(string name, out IField field);
  }

  public interface IHierarchicalRecord : IDataRecord, IXmlSerializable, IMainDataOwner
  {
    void ExecuteRules();
    /// <summary>
    /// This overload takes a name expression from Meta.Runtime.Expressions, alongside the
    /// string-name GetField that comes from IDataRecord.
    /// </summary>
    IField GetField(PritaNor.Blaise.Meta.Runtime.Expressions.INameExpression name);
    bool HasChildren { get; }
    bool IsExecuteRulesNeeded { get; }
    IDefinedParallelCollection Parallels { get; }
    IGroupCollection Groups { get; }
    IGroup GetGroup(string name);
    IField GetFieldByID(string id);
    ICheck GetCheckByID(string id);
    /// <summary>
    /// The result is a nullable bool, so a result of null is distinct from false.
    /// </summary>
    bool? EvalBoolExpression(PritaNor.Blaise.Meta.Runtime.Expressions.IExpression expression);
  }

  public interface IHasDataRecord
  {
    IDataRecord StructureDataRecord { get; set; }
  }

  public interface IHasHierarchicalDataRecord
  {
    IHierarchicalRecord DataRecord { get; }
  }

  public interface IMainDataOwner
  {
    IMainDataOwnerDefinition Definition { get; }
    ICheckSettings CheckSettings { get; }
    IProcedure GetUserDefinedProcedure(PritaNor.Blaise.Meta.Runtime.Procedures.IProcedureDefinition definition);
    /// <summary>
    /// Procedures and functions are resolved from the same IProcedureDefinition type. Functions
    /// come back as IUserDefinedFunction, which adds Eval.
    /// </summary>
    IUserDefinedFunction GetUserDefinedFunction(PritaNor.Blaise.Meta.Runtime.Procedures.IProcedureDefinition definition);
  }

  public interface IDataBlockOwner
  {
    string Name { get; }
    IObjectScope Definition { get; }
    string ID { get; }
  }

  public interface IKey
  {
    string Name { get; }
    IKeyDefinition Definition { get; }
    IDataFieldCollection Fields { get; }
    string KeyValue { get; set; }
  }

  public interface IKeyCollection : IEnumerable<IKey>
  {
    int Count { get; }
    int IndexOf(string name);
    IKey this[int index] { get; }
  }
}
