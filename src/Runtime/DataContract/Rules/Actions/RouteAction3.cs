/*
 * Defines the 2015/06 route moves, which extend RouteAction with one flag and report their kind as
 * the older ActionType.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Rules.Actions
{
    /// <summary>
    /// A move on the route (2015/06) that may open a session whose interview has finished.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2015/06")]
    public abstract class RouteAction3 : RouteAction, IHasAllowFinishedSession
    {
        /// <summary>
        /// The only member added to RouteAction; through IHasAllowFinishedSession it is read the
        /// same way as on ValidateRecordAction3 and KeyValueResponseAction201606.
        /// </summary>
        [DataMember]
        public bool AllowFinishedSession { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2015/06")]
    public class GoToFieldAction3 : RouteAction3, IGoToFieldAction
    {
        /// <summary>
        /// GoToFieldAction3 and PreviousFieldOnRouteAction3 each declare CurrentFieldName, as
        /// IGoToFieldAction and IPreviousFieldOnRouteAction require it.
        /// </summary>
        [DataMember]
        public string CurrentFieldName { get; set; }

        [DataMember]
        public string TargetFieldName { get; set; }

        public override ActionType ActionType => ActionType.GoToField;
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2015/06")]
    public class PreviousFieldOnRouteAction3 : RouteAction3, IPreviousFieldOnRouteAction
    {
        [DataMember]
        public string CurrentFieldName { get; set; }

        public override ActionType ActionType => ActionType.PreviousFieldOnRoute;
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2015/06")]
    public class LastFieldOnRouteAction3 : RouteAction3, ILastFieldOnRouteAction
    {
        public override ActionType ActionType => ActionType.LastFieldOnRoute;
    }
}
