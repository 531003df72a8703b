/*
 * Holds one validation problem: a message, an optional translation key with its arguments, and the
 * index of the child it concerns. The properties are set only in the constructor. The shorter
 * constructors chain into the full one, filling in an empty key, null arguments and -1 for the
 * child index.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public class ValidationError : IValidationError
    {
        public string TextKey { get; private set; }

        public object[] Params { get; private set; }

        public string Message { get; private set; }

        public int ChildIndex { get; private set; }

        public ValidationError(string message)
            : this(message, string.Empty)
        {
        }

        public ValidationError(string message, string textKey)
            : this(message, textKey, null)
        {
        }

        /// <summary>
        /// Passes -1 as the child index when none is given.
        /// </summary>
        public ValidationError(string message, string textKey, params object[] args)
            : this(message, -1, textKey, args)
        {
        }

        public ValidationError(string message, int childIndex)
            : this(message, childIndex, string.Empty)
        {
        }

        public ValidationError(string message, int childIndex, string textKey)
            : this(message, childIndex, textKey, null)
        {
        }

        /// <summary>
        /// args is stored as given, so a null array stays null in Params.
        /// </summary>
        public ValidationError(string message, int childIndex, string textKey, params object[] args)
        {
            Message = message;
            ChildIndex = childIndex;
            TextKey = textKey;
            Params = args;
        }
    }
}
