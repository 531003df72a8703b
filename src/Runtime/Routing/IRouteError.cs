/*
 * A field error raised by routing, exposing the route error cause.
 */
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing
    {
    public interface IRouteError: IFieldError
        {
        RouteErrorCause Cause { get; }
        }
    }
