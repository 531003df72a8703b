/*
 * A route path for one field: it names the field, says whether the field is askable and which
 * route methods it uses, and links to its neighbours. Previous and Next make the paths a doubly
 * linked chain, and IComparable lets the paths be ordered.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
    public interface IRoutePath: IShortPath, IComparable<IRoutePath>
    {
        ILocalNameExpression    FieldName   { get; }
        bool                    IsAskable   { get; }
        RouteMethodFilter       UsedMethods { get; }

     /// <summary>
     /// Doubly-Linked List Previous
     /// </summary>
        IRoutePath             Previous    { get; }
        IRoutePath             Next        { get; }
    }
}
