/*
 * Static helper class whose only method returns the same constant internal password string on
 * every call.
 */
namespace PritaNor.Blaise.Data.Factory
{
    using System;


    using Convert = System.Convert;
    using FileMode = PritaNor.Blaise.Data.Common.FileMode;
    using Path = System.IO.Path;

    internal static class Util
    {
        #region Methods 

        internal static string GetInternalPWD()
        {
            return "<INTERNAL_PASSWORD_PLACEHOLDER>";
        }

        #endregion
    }
}
