/*
 * Defines the 2016/03 route moves: one concrete class per kind of move, sharing the route data of
 * an abstract base that implements IRouteAction directly instead of deriving from BaseAction. Each
 * subclass fixes its kind by overriding ActionType with a constant, so the kind travels only as
 * the serialized type, which the KnownType list lets the data contract serializer resolve from the
 * base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;

namespace PritaNor.Blaise.Runtime.DataContract.Rules.Actions
{
    /// <summary>
    /// A move on the route (2016/03): it tells its kind as ActionType2 and carries the mode
    /// (layout set group) whose fields count.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    [KnownType(typeof(NextFieldOnRouteAction201603))]
    [KnownType(typeof(PreviousFieldOnRouteAction201603))]
    [KnownType(typeof(FirstFieldOnRouteAction201603))]
    [KnownType(typeof(LastFieldOnRouteAction201603))]
    [KnownType(typeof(GoToFieldAction201603))]
    [KnownType(typeof(SuppressSignalAction201603))]
    [KnownType(typeof(GotoGroupChildAction201603))]
    [KnownType(typeof(GotoBlockFieldChildAction201603))]
    public abstract class RouteAction201603 : IRouteAction, IHasActionType2, IHasActiveMode
    {
        /// <summary>
        /// Declared here because this base does not inherit BaseAction; it is the State that
        /// IBaseAction requires.
        /// </summary>
        [DataMember]
        public RulesState State { get; set; }

        /// <summary>
        /// Part of IHasActiveMode; RouteAction and RouteAction3 have no such member.
        /// </summary>
        [DataMember]
        public string ActiveMode { get; set; }

        /// <summary>
        /// These five members repeat those of RouteAction one for one, which is what IRouteAction
        /// asks of both families.
        /// </summary>
        [DataMember]
        public FieldDataExCollection Fields { get; set; }

        [DataMember]
        public IEnumerable<string> SuppressedChecks { get; set; }

        [DataMember]
        public IEnumerable<UntypedFieldData> RawFields { get; set; }

        [DataMember]
        public FormStatus FormStatus { get; set; }

        [DataMember]
        public byte[] CompressedData { get; set; }

        /// <summary>
        /// Has no DataMember, so it is not serialized; each subclass returns a constant.
        /// </summary>
        public abstract ActionType2 ActionType { get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public class NextFieldOnRouteAction201603 : RouteAction201603, INextFieldOnRouteAction
    {
        /// <summary>
        /// Declared per subclass, since the interfaces that require it share no common base member.
        /// </summary>
        [DataMember]
        public string CurrentFieldName { get; set; }

        public override ActionType2 ActionType => ActionType2.NextFieldOnRoute;
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public class PreviousFieldOnRouteAction201603 : RouteAction201603, IPreviousFieldOnRouteAction
    {
        [DataMember]
        public string CurrentFieldName { get; set; }

        public override ActionType2 ActionType => ActionType2.PreviousFieldOnRoute;
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public class FirstFieldOnRouteAction201603 : RouteAction201603, IFirstFieldOnRouteAction
    {
        public override ActionType2 ActionType => ActionType2.FirstFieldOnRoute;
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public class LastFieldOnRouteAction201603 : RouteAction201603, ILastFieldOnRouteAction, IHasAllowLeaveParallel
    {
        /// <summary>
        /// Part of IHasAllowLeaveParallel; LastFieldOnRouteAction3 has no such flag, so only this
        /// version can carry it.
        /// </summary>
        [DataMember]
        public bool AllowLeaveParallel { get; set; }

        public override ActionType2 ActionType => ActionType2.LastFieldOnRoute;
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public class GoToFieldAction201603 : RouteAction201603, IGoToFieldAction
    {
        [DataMember]
        public string CurrentFieldName { get; set; }

        [DataMember]
        public string TargetFieldName { get; set; }

        public override ActionType2 ActionType => ActionType2.GoToField;
    }

    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public class SuppressSignalAction201603 : RouteAction201603, ISuppressSignalAction
    {
        [DataMember]
        public string CurrentFieldName { get; set; }

        /// <summary>
        /// Names the check to suppress; the checks suppressed so far travel in SuppressedChecks.
        /// </summary>
        [DataMember]
        public string CheckName { get; set; }

        public override ActionType2 ActionType => ActionType2.SuppressSignal;
    }

    /// <summary>
    /// Goes to the first field of a group (a section of the group structure).
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public class GotoGroupChildAction201603 : RouteAction201603, IGotoGroupChildAction
    {
        [DataMember]
        public string CurrentFieldName { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        /// <summary>
        /// The kind is GoToGroupStructureChild, whose name differs from this class's, and
        /// ActionType has no such member, so converting it by name to ActionType finds no match.
        /// </summary>
        public override ActionType2 ActionType => ActionType2.GoToGroupStructureChild;
    }

    /// <summary>
    /// Goes to the first field of a block field.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public class GotoBlockFieldChildAction201603 : RouteAction201603, IGotoBlockFieldChildAction
    {
        [DataMember]
        public string CurrentFieldName { get; set; }

        [DataMember]
        public string BlockFieldName { get; set; }

        /// <summary>
        /// Spelled GotoBlockFieldChild in ActionType2, unlike GoToGroupStructureChild; code that
        /// matches kinds by name must use it as written.
        /// </summary>
        public override ActionType2 ActionType => ActionType2.GotoBlockFieldChild;
    }
}
