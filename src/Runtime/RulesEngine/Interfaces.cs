/*
 * Declares the read-only views the rules engine gives of fill texts, enumeration category texts,
 * field errors with their involved fields, and key lookups. Each collection offers Count and a
 * positional indexer besides enumeration. IFillInfoCollection can also look up a fill's position
 * by variable name.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Runtime.RulesEngine
{
    /// <summary>
    /// A category text is a collection of fills that also carries the category's code and role.
    /// </summary>
    public interface ICategoryText : IFillInfoCollection
    {
        int Code { get; }
        string Role { get; }
    }

    public interface ICategoryTextCollection : IEnumerable<ICategoryText>
    {
        int Count { get; }
        ICategoryText this[int index] { get; }
    }

    /// <summary>
    /// An enumeration fill adds a type name, a file name and its own collection of text fills.
    /// </summary>
    public interface IEnumerationFillInfo : IFillInfo
    {
        string TypeName { get; }
        string FileName { get; }
        IFillInfoCollection TextFills { get; }
    }

    /// <summary>
    /// Describes one error raised on a field: its kind, level, identifier, text, the check's name
    /// and the fields involved in it.
    /// </summary>
    public interface IFieldError
    {
        ErrorKind Kind { get; }
        CheckLevel CheckLevel { get; }
        string ErrorIdent { get; }
        string Text { get; }
        IInvolvedFieldsCollection InvolvedFields { get; }
        string CheckName { get; }
    }

    public interface IFieldErrorCollection : IEnumerable<IFieldError>
    {
        int Count { get; }
        IFieldError this[int index] { get; }
    }

    public interface IFillInfo
    {
        string VariableName { get; }
        DataType DataType { get; }
        IDataValue Value { get; }
        FillType FillType { get; }
    }

    public interface IFillInfoCollection : IEnumerable<IFillInfo>
    {
        int Count { get; }
        IFillInfo this[int index] { get; }
        int IndexOf(string variableName);
    }

    public interface IInvolvedField
    {
        string Name { get; }
        bool IsRequired { get; }
        bool IsVisited { get; }
    }

    public interface IInvolvedFieldsCollection : IEnumerable<IInvolvedField>
    {
        int Count { get; }
        IInvolvedField this[int index] { get; }
    }

    /// <summary>
    /// The result of a key lookup: the key's text, the key fields, whether session data was
    /// obtained, and the active field's name.
    /// </summary>
    public interface IKeyValueResult
    {
        string KeyValue { get; }
        IEnumerable<IFieldData> KeyFields { get; }
        bool SessionDataObtained { get; }
        string ActiveFieldName { get; }
    }

    /// <summary>
    /// Fill information of a variable fill: the fill's value with nothing more.
    /// </summary>
    public interface IVariableFillInfo : IFillInfo
    {
    }
}
