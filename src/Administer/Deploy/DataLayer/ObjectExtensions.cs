namespace PritaNor.Blaise.Administer.Deploy.DataLayer
{
    using System;

    /// <summary>
    /// Null-guarded access to an object that may not be there, as the result of an "as" cast to an
    /// optional interface.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Runs the action on the object when it is not null.
        /// </summary>
        public static void IfThenDo<T>(this T source, Action<T> action) where T : class
        {
            if (source != null)
                action(source);
        }

        /// <summary>
        /// Gives the selected value of the object when it is not null, otherwise the default value.
        /// </summary>
        public static TResult IfThenTrue<T, TResult>(this T source, Func<T, TResult> selector, TResult defaultValue) where T : class
        {
            return source != null ? selector(source) : defaultValue;
        }
    }
}
