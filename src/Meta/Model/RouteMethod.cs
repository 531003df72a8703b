/*
 * RouteMethod lists the methods of a route statement. RouteMethodFilter is a Flags set with the
 * same values except Keep, so a filter can combine several methods.
 */
using System;
namespace PritaNor.Blaise.Meta.Model
{
    [Flags]
    public enum RouteMethodFilter
    {
        Ask = 1,
        Show = 2,
        Classify = 8,
        Lookup = 16
    }
    public enum RouteMethod
    {
        Ask = 1,
        Show = 2,
        Keep = 4,
        Classify = 8,
        Lookup = 16
    }
}
