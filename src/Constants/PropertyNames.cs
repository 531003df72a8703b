/*
 * Holds brace-delimited markers: two open prefixes ending in a space, and two complete braced
 * tokens.
 */
namespace PritaNor.Blaise.Constants
{
    public static class PropertyNames
    {
        public const string ExpressionPrefix = "{Expression ";

        public const string StylePrefix = "{Style ";

        public const string ControlStyleName = "{ControlStyle}";

        public const string CurrentName = "{Current}";
    }
}
