/*
 * Declares an empty internal class that has no members, so it converts nothing.
 */
namespace PritaNor.Blaise.Runtime.DataConversion
{
    class CustomPropertyConvert
    {
    }
}
