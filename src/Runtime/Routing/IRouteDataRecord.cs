using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Runtime.Data.IServiceContract;

namespace PritaNor.Blaise.Runtime.Routing
    {
    /// <summary>
    /// A record that can be routed through, with its own route settings and computed fills.
    /// </summary>
    public interface IRouteDataRecord : IHierarchicalRecord, IMainDataOwner
        {
        IRouteSettings RouteSettings { get; }
        IComputedFillCollection ComputedFills { get; }

        /// <summary>
        /// Returns the first field of the record, specified by the record route settings. 
        /// </summary>
        IRouteDataField FirstField();

        /// <summary>
        /// Returns the last field of the record, specified by the record route settings.
        /// </summary>
        IRouteDataField LastField();

        /// <summary>
        /// Returns the next field (in the record) after a specified field, specified by the record route settings. 
        /// </summary>
        /// <param name="current">The current field.</param>
        IRouteDataField NextField(IRouteDataField current);

        /// <summary>
        /// Returns the previous field (in the record) before a specified field, specified by the record route settings.
        /// </summary>
        /// <param name="current">The current field.</param>
        IRouteDataField PreviousField(IRouteDataField current);

        /// <summary>
        /// Determines whether a specified field is allowed by the record route settings (and any parents).
        /// </summary>
        /// <param name="field">The field.</param>
        bool IsAllowed(IRouteDataField field);

        /// <summary>
        /// Looks a route field up either by a parsed name expression or by its plain name.
        /// </summary>
        IRouteField GetRouteField(INameExpression name);
        IRouteField GetRouteField(string name);

        IDataServiceProvider DataServiceprovider { get; set; }
        IComputedFillCollectionDictionary FillsDictionary { get; }
        IRouteGroup GetRouteGroup(string name);

        /// <summary>
        /// Uses the routesettings of the record to determine if the field is allowed.
        /// </summary>
        bool IsAllowed(IRouteBlockField field);

        /// <summary>
        /// Uses the routesettings of the record to determine if the group is allowed.
        /// </summary>
        bool IsAllowed(IRouteGroup group);

        /// <summary>
        /// Variant of LastField where the caller decides whether the result may lie outside the
        /// current parallel.
        /// </summary>
        IRouteDataField LastField(bool allowLeaveParallel);
        }
    }
