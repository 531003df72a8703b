using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

namespace PritaNor.Blaise.Runtime.DataContract.Rules
{
    /// <summary>
    /// The value a fill in a text takes: of a variable, or of an enumeration with the fills of
    /// its category texts.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    [KnownType(typeof(VariableTextFill))]
    [KnownType(typeof(EnumerationTextFill))]
    public abstract class TextFill
    {
        [DataMember]
        public string VariableName { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class VariableTextFill : TextFill
    {
        [DataMember]
        public BaseAnswerValue Value { get; set; }
    }

    /// <summary>
    /// A fill whose value is a category of an enumeration type, found by type and file name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class EnumerationTextFill : TextFill
    {
        [DataMember]
        public string TypeName { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public IntegerAnswerValue Value { get; set; }

        [DataMember]
        public IEnumerable<TextFill> TextFills { get; set; }
    }

    /// <summary>
    /// The fills of the text of one role (question text, help text, check message, ...).
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class RoleTextFills
    {
        [DataMember]
        public string Role { get; set; }

        [DataMember]
        public IEnumerable<TextFill> TextFills { get; set; }
    }

    /// <summary>
    /// The fills of the text of a category, by its code.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class CategoryTextFills
    {
        [DataMember]
        public int Code { get; set; }

        [DataMember]
        public IEnumerable<TextFill> TextFills { get; set; }
    }

    /// <summary>
    /// The fills of the text of one role of a category.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2014/03")]
    public class CategoryRoleTextFills : CategoryTextFills
    {
        [DataMember]
        public string Role { get; set; }
    }
}
