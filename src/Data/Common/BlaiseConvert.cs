using System;

namespace PritaNor.Blaise.Data.Common
{
    /// <summary>
    /// Conversions for connection string values, which arrive as text or as typed values.
    /// </summary>
    internal static class BlaiseConvert
    {
        /// <summary>
        /// true, yes, on and 1 (any case) are true; other text, null and DBNull are false.
        /// </summary>
        internal static bool ToBoolean(object value)
        {
            if (value == null || value is DBNull)
                return false;
            if (value is bool)
                return (bool)value;
            switch (Convert.ToString(value).Trim().ToLowerInvariant())
            {
                case "true":
                case "yes":
                case "on":
                case "1":
                    return true;
                default:
                    return false;
            }
        }
    }
}
