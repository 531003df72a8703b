/*
 * Reports the enumeration text type for a given mode, and whether a given text type occurs.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IHasGetTextType
    {
        EnumTextType GetTextType(string mode);
        bool         ContainsTextType(EnumTextType textType);
    }
}
