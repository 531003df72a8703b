/*
 * Defines the 2013/09 version of the serializable expression tree: an abstract root, an abstract
 * name node and seven concrete nodes for names, member chains, method calls, function calls, and
 * string, integer and boolean constants. Each node implements the matching interface, and its Get
 * methods return its typed children as those interfaces, so a caller can walk a tree without
 * knowing its version. Child slots are typed to the 2013/09 classes, so a tree of this version
 * holds no nodes of another version.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.Expressions
{
    /// <summary>
    /// Second expression contracts: adds boolean constants.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    [KnownType(typeof(AtomicNameExpression2))]
    [KnownType(typeof(ComposedNameExpression2))]
    [KnownType(typeof(MethodCallExpression2))]
    [KnownType(typeof(AppliedFunctionExpression2))]
    [KnownType(typeof(StringConstantExpression2))]
    [KnownType(typeof(IntegerConstantExpression2))]
    [KnownType(typeof(BooleanConstantExpression2))]
    public abstract class Expression2 : IExpression
    {
    }

    /// <summary>
    /// Abstract, so it is not listed as a known type; name slots use it to accept atomic, composed
    /// and method-call nodes and nothing else.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public abstract class NameExpression2 : Expression2, INameExpression
    {
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class AtomicNameExpression2 : NameExpression2, IAtomicNameExpression
    {
        [DataMember]
        public string Name { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class ComposedNameExpression2 : NameExpression2, IComposedNameExpression
    {
        /// <summary>
        /// A dotted name is a left-leaning chain: A.B.C is a composed node with Child C whose
        /// Parent is a composed node with Child B over the atomic node A.
        /// </summary>
        [DataMember]
        public NameExpression2 Parent { get; set; }

        [DataMember]
        public string Child { get; set; }

        public INameExpression GetParent()
        {
            return Parent;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class MethodCallExpression2 : NameExpression2, IMethodCallExpression
    {
        [DataMember]
        public NameExpression2 ObjectName { get; set; }

        [DataMember]
        public string MethodName { get; set; }

        /// <summary>
        /// Declared as the abstract root, so the serializer finds each argument's concrete class
        /// through the known types listed on Expression2; a new node class left out of that list
        /// fails to deserialize.
        /// </summary>
        [DataMember]
        public Expression2[] Arguments { get; set; }

        public INameExpression GetObjectName()
        {
            return ObjectName;
        }

        /// <summary>
        /// Returns the array itself through array covariance, so a null Arguments comes back as
        /// null, not as an empty sequence.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IExpression> GetArguments()
        {
            return Arguments;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class AppliedFunctionExpression2 : Expression2, IAppliedFunctionExpression
    {
        [DataMember]
        public string FunctionName { get; set; }

        [DataMember]
        public Expression2[] Arguments { get; set; }

        public System.Collections.Generic.IEnumerable<IExpression> GetArguments()
        {
            return Arguments;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class StringConstantExpression2 : Expression2, IStringConstantExpression
    {
        [DataMember]
        public string Value { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class IntegerConstantExpression2 : Expression2, IIntegerConstantExpression
    {
        [DataMember]
        public int Value { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class BooleanConstantExpression2 : Expression2, IBooleanConstantExpression
    {
        [DataMember]
        public bool Value { get; set; }
    }
}
