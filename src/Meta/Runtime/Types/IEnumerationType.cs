/*
 * An enumeration value type with integer values, holding its categories, the text type of those
 * categories and a key length.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IEnumerationType : IValueType<int>, IHasSpecialAnswerSettingDefinitions
    {
        ICategoryCollection Categories  { get; }
        EnumTextType        TextType    { get; }
        int                 KeyLength   { get; }
    }
}
