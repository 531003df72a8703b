/*
 * Common base of field errors, telling which ErrorKind an error is.
 */
namespace PritaNor.Blaise.Runtime.Routing
    {
    public interface IFieldError
        {
        ErrorKind Kind { get; }
        }
    }
