using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;

namespace PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors
{
    /// <summary>
    /// What is wrong with a field: not answered on the route, a failed check, or out of range.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public enum KindOfValidationError
    {
        [EnumMember] Unresolved,
        [EnumMember] Check,
        [EnumMember] FieldOutOfRange,
        // Other names the data entry logic uses for the route and range errors.
        Route = Unresolved, Range = FieldOutOfRange
    }

    /// <summary>
    /// A hard check (an error) or a soft check (a signal).
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public enum CheckKind
    {
        [EnumMember] Hard,
        [EnumMember] Soft,
        // The name the data entry logic uses for a hard check.
        Check = Hard
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    [KnownType(typeof(RouteValidationError))]
    [KnownType(typeof(CheckValidationError))]
    [KnownType(typeof(RangeValidationError))]
    public abstract class ValidationError
    {
        public abstract KindOfValidationError KindOfError { get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class RouteValidationError : ValidationError
    {
        public override KindOfValidationError KindOfError => KindOfValidationError.Unresolved;
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class RangeValidationError : ValidationError
    {
        public override KindOfValidationError KindOfError => KindOfValidationError.FieldOutOfRange;
    }

    /// <summary>
    /// A failed check: which check of which block type, how hard, its message fills and the
    /// fields it involves.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class CheckValidationError : ValidationError
    {
        public override KindOfValidationError KindOfError => KindOfValidationError.Check;

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string BlockTypeName { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public CheckKind Kind { get; set; }

        [DataMember]
        public IEnumerable<TextFill> Message { get; set; }

        [DataMember]
        public IEnumerable<string> CheckReference { get; set; }

        [DataMember]
        public InvolvedField[] InvolvedFields { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2014/03")]
    [KnownType(typeof(RouteValidationError2))]
    [KnownType(typeof(CheckValidationError2))]
    [KnownType(typeof(RangeValidationError2))]
    public abstract class ValidationError2
    {
        public abstract KindOfValidationError KindOfError { get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2014/03")]
    public class RouteValidationError2 : ValidationError2
    {
        public override KindOfValidationError KindOfError => KindOfValidationError.Unresolved;
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2014/03")]
    public class RangeValidationError2 : ValidationError2
    {
        public override KindOfValidationError KindOfError => KindOfValidationError.FieldOutOfRange;

        [DataMember]
        public string OutOfRangeValue { get; set; }
    }

    /// <summary>
    /// A failed check with its message fills per text role.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2014/03")]
    public class CheckValidationError2 : ValidationError2
    {
        public override KindOfValidationError KindOfError => KindOfValidationError.Check;

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string BlockTypeName { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public CheckKind Kind { get; set; }

        [DataMember]
        public IEnumerable<RoleTextFills> Fills { get; set; }

        [DataMember]
        public InvolvedField[] InvolvedFields { get; set; }
    }
}
