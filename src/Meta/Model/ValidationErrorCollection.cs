/*
 * A list-backed collection of ValidationError objects, exposed through the IValidationError
 * interface. Each Add overload builds a ValidationError from its arguments, appends it and returns
 * it, so the caller can keep a reference or inspect it.
 */
using System.Collections.Generic;

using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
    public class ValidationErrorCollection : InterfaceCollection<ValidationError, IValidationError>
    {
        public ValidationErrorCollection()
            : base(new List<ValidationError>())
        {
        }

        public ValidationError Add(string message)
        {
            var lw = new ValidationError(message);
            Add(lw);
            return lw;
        }

        public ValidationError Add(string message, int childIndex)
        {
            var lw = new ValidationError(message, childIndex);
            Add(lw);
            return lw;
        }

        public ValidationError Add(string message, int childIndex, string textKey)
        {
            var lw = new ValidationError(message, childIndex, textKey);
            Add(lw);
            return lw;
        }

        /// <summary>
        /// An object[] passed to a params parameter is handed over as the array itself, not
        /// wrapped, so args becomes Params directly.
        /// </summary>
        public ValidationError Add(string message, int childIndex, string textKey, object[] args)
        {
            var lw = new ValidationError(message, childIndex, textKey, args);
            Add(lw);
            return lw;
        }
    }
}
