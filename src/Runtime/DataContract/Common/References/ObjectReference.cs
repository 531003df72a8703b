/*
 * Abstract base for serializable references to fields, categories and special answers.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.References
{
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    [KnownType(typeof(FieldReference))]
    [KnownType(typeof(SpecialAnswerReference))]
    [KnownType(typeof(CategoryReference))]
    public abstract class ObjectReference
    {
        public abstract ObjectKind Kind { get; }
    }
}
