using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement
{
    /// <summary>
    /// The kinds of error an error text control shows; the names are those of the layout's
    /// error kind, so the two convert by name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum ErrorKindFilter
    {
        [EnumMember] Route,
        [EnumMember] Signal,
        [EnumMember] Check,
        [EnumMember] RangeCheck
    }

    /// <summary>
    /// How hard a check is; the first names are those of the engine's check kind.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum CheckSeverity
    {
        [EnumMember] Check,
        [EnumMember] Signal,
        [EnumMember] InRange
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum KindOfError
    {
        [EnumMember] Route,
        [EnumMember] Check,
        [EnumMember] Range,
        [EnumMember] Runtime
    }

    /// <summary>
    /// A field involved in a check, and whether the interviewer has visited it.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class InvolvedField
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsVisited { get; set; }
    }

    /// <summary>
    /// An error on a page: a route error, a failed check or a value out of range.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    [KnownType(typeof(RouteErrorElement))]
    [KnownType(typeof(CheckErrorElement))]
    [KnownType(typeof(RangeErrorElement))]
    public abstract class ErrorElement
    {
        public abstract KindOfError KindOfError { get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class RouteErrorElement : ErrorElement
    {
        public override KindOfError KindOfError { get { return KindOfError.Route; } }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class CheckErrorElement : ErrorElement
    {
        public override KindOfError KindOfError { get { return KindOfError.Check; } }

        [DataMember]
        public CheckSeverity Severity { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public InvolvedField[] InvolvedFields { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class RangeErrorElement : ErrorElement
    {
        public override KindOfError KindOfError { get { return KindOfError.Range; } }

        [DataMember]
        public Values.ObjectValues.BaseObjectValue OutOfRangeValue { get; set; }
    }

    /// <summary>
    /// Second form: a check carries its texts per role instead of one message.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    [KnownType(typeof(RouteErrorElement2))]
    [KnownType(typeof(CheckErrorElement2))]
    [KnownType(typeof(RangeErrorElement2))]
    public abstract class ErrorElement2
    {
        public abstract KindOfError KindOfError { get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class RouteErrorElement2 : ErrorElement2
    {
        public override KindOfError KindOfError { get { return KindOfError.Route; } }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class CheckErrorElement2 : ErrorElement2, IHasRoleTexts
    {
        public override KindOfError KindOfError { get { return KindOfError.Check; } }

        [DataMember]
        public CheckSeverity Severity { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public InvolvedField[] InvolvedFields { get; set; }

        [DataMember]
        public RoleText[] RoleTexts { get; set; }

        System.Collections.Generic.IEnumerable<RoleText> IHasRoleTexts.RoleTexts
        {
            get { return RoleTexts; }
            set { RoleTexts = value == null ? null : System.Linq.Enumerable.ToArray(value); }
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class RangeErrorElement2 : ErrorElement2
    {
        public override KindOfError KindOfError { get { return KindOfError.Range; } }

        [DataMember]
        public Values.ObjectValues.BaseObjectValue OutOfRangeValue { get; set; }
    }
}
