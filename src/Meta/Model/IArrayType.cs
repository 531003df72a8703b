/*
 * Array type: a composed type whose IndexType is itself a Blaise type; FieldsToKeepList reads it
 * as a number type to get index bounds.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Model.Enumerators;
using PritaNor.Blaise.Meta.Model.Visitors;
using PritaNor.Blaise.Meta.Model.Visitors.Specialized;
using PritaNor.Blaise.Meta.Identification;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// The IArrayType interface.
    /// </summary>
    public interface IArrayType : IComposedType
    {
        IBlaiseType IndexType { get; set; }
    }
}
