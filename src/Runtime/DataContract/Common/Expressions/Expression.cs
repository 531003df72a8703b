/*
 * Holds the 2013/03 expression tree as serializable contracts: an abstract Expression root, an
 * abstract NameExpression for anything that can be named, and concrete nodes for atomic and dotted
 * names, method calls, applied functions and string and integer constants. Child nodes are typed
 * by the concrete base classes so the serializer can carry them. The Get methods hand those
 * children back as the version-neutral interfaces, so readers never touch the concrete classes.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.Expressions
{
    /// <summary>
    /// First expression contracts: names, calls, string and integer constants.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    [KnownType(typeof(AtomicNameExpression))]
    [KnownType(typeof(ComposedNameExpression))]
    [KnownType(typeof(MethodCallExpression))]
    [KnownType(typeof(AppliedFunctionExpression))]
    [KnownType(typeof(StringConstantExpression))]
    [KnownType(typeof(IntegerConstantExpression))]
    public abstract class Expression : IExpression
    {
    }

    /// <summary>
    /// NameExpression is abstract, so it is left out of the KnownType list on Expression; only its
    /// concrete subclasses can appear in a stream.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public abstract class NameExpression : Expression, INameExpression
    {
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class AtomicNameExpression : NameExpression, IAtomicNameExpression
    {
        [DataMember]
        public string Name { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ComposedNameExpression : NameExpression, IComposedNameExpression
    {
        /// <summary>
        /// Typed as NameExpression, so a parent may itself be composed. For example, A.B.C is a
        /// composed name with Child "C" whose Parent is a composed name with Child "B" over the
        /// atomic name "A".
        /// </summary>
        [DataMember]
        public NameExpression Parent { get; set; }

        [DataMember]
        public string Child { get; set; }

        public INameExpression GetParent()
        {
            return Parent;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class MethodCallExpression : NameExpression, IMethodCallExpression
    {
        [DataMember]
        public NameExpression ObjectName { get; set; }

        [DataMember]
        public string MethodName { get; set; }

        /// <summary>
        /// GetArguments returns this array as it stands, so a call sent without arguments gives
        /// null there rather than an empty sequence.
        /// </summary>
        [DataMember]
        public Expression[] Arguments { get; set; }

        public INameExpression GetObjectName()
        {
            return ObjectName;
        }

        public System.Collections.Generic.IEnumerable<IExpression> GetArguments()
        {
            return Arguments;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class AppliedFunctionExpression : Expression, IAppliedFunctionExpression
    {
        [DataMember]
        public string FunctionName { get; set; }

        [DataMember]
        public Expression[] Arguments { get; set; }

        public System.Collections.Generic.IEnumerable<IExpression> GetArguments()
        {
            return Arguments;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class StringConstantExpression : Expression, IStringConstantExpression
    {
        [DataMember]
        public string Value { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class IntegerConstantExpression : Expression, IIntegerConstantExpression
    {
        [DataMember]
        public int Value { get; set; }
    }
}
