/*
 * Defines the 2016/06 version of the serializable expression tree, repeating the 2013/09 nodes
 * under the new namespace and adding conditional, enumeration-constant and indexed-name nodes. All
 * ten concrete classes are listed as known types on the abstract root, which the serializer needs
 * to rebuild a derived node from a slot typed as the root. Each node exposes its children through
 * interface-typed Get methods, and since every child slot is typed to a 201606 class, a tree of
 * this version holds no 2013/09 nodes.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.Expressions
{
    /// <summary>
    /// 2016/06 expression contracts: adds conditionals, enumeration constants and indexed names.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    [KnownType(typeof(AtomicNameExpression201606))]
    [KnownType(typeof(ComposedNameExpression201606))]
    [KnownType(typeof(MethodCallExpression201606))]
    [KnownType(typeof(AppliedFunctionExpression201606))]
    [KnownType(typeof(StringConstantExpression201606))]
    [KnownType(typeof(IntegerConstantExpression201606))]
    [KnownType(typeof(BooleanConstantExpression201606))]
    [KnownType(typeof(ConditionalExpression201606))]
    [KnownType(typeof(EnumerationConstantExpression201606))]
    [KnownType(typeof(IndexedNameExpression201606))]
    public abstract class Expression201606 : IExpression
    {
    }

    /// <summary>
    /// Name slots (Parent, ObjectName, Collection) take this type, so atomic, composed,
    /// method-call, indexed or enumeration-constant nodes can sit there.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public abstract class NameExpression201606 : Expression201606, INameExpression
    {
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class AtomicNameExpression201606 : NameExpression201606, IAtomicNameExpression
    {
        [DataMember]
        public string Name { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class ComposedNameExpression201606 : NameExpression201606, IComposedNameExpression
    {
        /// <summary>
        /// Chains nest leftwards: X.Y is a composed node with Child Y over the node for X, which
        /// may itself be composed or indexed.
        /// </summary>
        [DataMember]
        public NameExpression201606 Parent { get; set; }

        [DataMember]
        public string Child { get; set; }

        public INameExpression GetParent()
        {
            return Parent;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class MethodCallExpression201606 : NameExpression201606, IMethodCallExpression
    {
        [DataMember]
        public NameExpression201606 ObjectName { get; set; }

        [DataMember]
        public string MethodName { get; set; }

        [DataMember]
        public Expression201606[] Arguments { get; set; }

        public INameExpression GetObjectName()
        {
            return ObjectName;
        }

        /// <summary>
        /// Returns the Arguments array through array covariance; null stays null.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IExpression> GetArguments()
        {
            return Arguments;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class AppliedFunctionExpression201606 : Expression201606, IAppliedFunctionExpression
    {
        [DataMember]
        public string FunctionName { get; set; }

        [DataMember]
        public Expression201606[] Arguments { get; set; }

        public System.Collections.Generic.IEnumerable<IExpression> GetArguments()
        {
            return Arguments;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class StringConstantExpression201606 : Expression201606, IStringConstantExpression
    {
        [DataMember]
        public string Value { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class IntegerConstantExpression201606 : Expression201606, IIntegerConstantExpression
    {
        [DataMember]
        public int Value { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class BooleanConstantExpression201606 : Expression201606, IBooleanConstantExpression
    {
        [DataMember]
        public bool Value { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class ConditionalExpression201606 : Expression201606, IConditionalExpression
    {
        /// <summary>
        /// All three branches are full expressions; the node only stores them, and choosing
        /// ThenValue or ElseValue by Condition is left to whatever evaluates the tree.
        /// </summary>
        [DataMember]
        public Expression201606 Condition { get; set; }

        [DataMember]
        public Expression201606 ThenValue { get; set; }

        [DataMember]
        public Expression201606 ElseValue { get; set; }

        /// <summary>
        /// These getters widen the typed branches to IExpression without copying them or checking
        /// for null.
        /// </summary>
        public IExpression GetCondition()
        {
            return Condition;
        }

        public IExpression GetThenValue()
        {
            return ThenValue;
        }

        public IExpression GetElseValue()
        {
            return ElseValue;
        }
    }

    /// <summary>
    /// Deriving from the atomic name makes this node both a name and a constant, so any name slot
    /// accepts it and its inherited Name is serialized next to Value.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class EnumerationConstantExpression201606 : AtomicNameExpression201606, IEnumerationConstantExpression
    {
        /// <summary>
        /// The member's number; Name keeps the member name, so readers that only know atomic
        /// names still get the name.
        /// </summary>
        [DataMember]
        public int Value { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class IndexedNameExpression201606 : NameExpression201606, IIndexedNameExpression
    {
        /// <summary>
        /// Persons[2].Age is a composed node with Child Age whose Parent is an indexed node with
        /// Collection the atomic Persons and Index an integer constant 2.
        /// </summary>
        [DataMember]
        public NameExpression201606 Collection { get; set; }

        /// <summary>
        /// Typed as a general expression, so the index may be a constant, a name or even a
        /// conditional.
        /// </summary>
        [DataMember]
        public Expression201606 Index { get; set; }

        public INameExpression GetCollection()
        {
            return Collection;
        }

        public IExpression GetIndex()
        {
            return Index;
        }
    }
}
