/*
 * Kinds of name that a reference can stand for, from fields, checks and locals to statuses,
 * classification parts, modes and constants. Every member is a distinct power of two, from 1 up to
 * 134217728, so kinds can be combined and tested bitwise even though the enum has no Flags
 * attribute.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum NameKind
    {
        Unknown = 1,
        Field = 2,
        Check = 4,
        Local = 8,
        Parameter = 16,
        External = 32,
        Procedure = 64,
        Category = 128,
        Function = 256,
        FieldStatus = 512,
        FormStatus = 1024,
        ClassificationStatus = 2048,
        ClassificationLevel = 4096,
        ClassificationItem = 8192,
        Group = 16384,
        File = 32768,
        Mode = 65536,
        DataModel = 131072,
        FieldProperty = 262144,
        FunctionResult = 524288,
        Constant = 1048576,
        // Names the prepared (runtime) model converts from.
        ClassificationEnumerationOption = 2097152,
        PrimitiveSpecialAnswer = 4194304,
        FunctionParameter = 8388608,
        Variable = 33554432,
        ExternalResourceVariable = 67108864,
        SubConstant = 134217728
    }
}
