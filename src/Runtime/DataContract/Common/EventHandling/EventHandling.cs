/*
 * Defines the serializable model of event handlers and the actions they run, in four parallel
 * generations, each tied to its own XML data contract namespace. A handler carries a Name and a
 * sequence of actions. Each abstract action base lists its concrete subclasses through KnownType,
 * so DataContractSerializer can rebuild the right subclass from the type recorded in the XML.
 * Every concrete action reports a Kind fixed by its class, but only the first generation writes
 * Kind to the XML. Code that does not care about the generation reads handlers and actions through
 * GetActions, GetThenBranch, GetElseBranch and GetExpression, which return the stored values typed
 * as the shared interfaces.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;

// ReSharper disable once CheckNamespace
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Use Layout.Actions.ActionsEventArgs instead (in Layout/Actions/ActionsEventArgs.cs)
    /// </summary>
    [Obsolete("use Layout.Actions.ActionsEventArgs instead")]
	public class EventHandlerEventArgs : EventArgs
	{
		/// <summary>
		/// Assigned once by the constructor and never changed afterwards, so the args always return
		/// the handler they were built with.
		/// </summary>
		private readonly EventHandler _handler;

		/// <summary>
		/// Names resolve in this namespace before imported ones, so the parameter is the data
		/// contract EventHandler class declared below, not the System.EventHandler delegate, even
		/// though System is imported.
		/// </summary>
		public EventHandlerEventArgs(EventHandler handler)
		{
			_handler = handler;
		}

		/// <summary>
		/// Returns the same reference that was passed to the constructor, including null, with
		/// nothing copied.
		/// </summary>
		public EventHandler Handler
		{
			get { return _handler; }
		}
	}

	/// <summary>
	/// Root of the first-generation handlers. The single KnownType entry lets a member typed as
	/// this abstract class be read back as an ActionsEventHandler. A subclass missing from this
	/// list is not accepted by the serializer unless it is registered some other way.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
	[KnownType(typeof(ActionsEventHandler))]
	public abstract class EventHandler : IEventHandler
	{
		/// <summary>
		/// Declared on the base so every subclass serializes it without redeclaring it. It is
		/// written under the namespace of this base contract.
		/// </summary>
		[DataMember]
		public string Name { get; set; }
	}

	/// <summary>
	/// Same shape as EventHandler, but a separate contract with its own name and namespace, so XML
	/// written for one generation is not matched to the other.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	[KnownType(typeof(ActionsEventHandler2))]
	public abstract class EventHandler2 : IEventHandler
	{
		[DataMember]
		public string Name { get; set; }
	}

	/// <summary>
	/// Uses the 2013/09 namespace while its subclass ActionsEventHandler3 uses 2013/12. The
	/// serializer writes each member under the namespace of the type that declares it, so Name and
	/// Actions end up in different namespaces in the XML.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	[KnownType(typeof(ActionsEventHandler3))]
	public abstract class EventHandler3 : IEventHandler
	{
		[DataMember]
		public string Name { get; set; }
	}

	/// <summary>
	/// Fourth-generation handler root. It shares the 2014/03 namespace with ActionsEventHandler4
	/// and every Action4 subclass.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	[KnownType(typeof(ActionsEventHandler4))]
	public abstract class EventHandler4 : IEventHandler
	{
		[DataMember]
		public string Name { get; set; }
	}

	/// <summary>
	/// This list is the set of first-generation action classes the serializer accepts wherever
	/// Action is the declared type. A new first-generation action has to be added here before it
	/// can be written or read.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
	[KnownType(typeof(LastPageAction))]
	[KnownType(typeof(AssignFieldAction))]
	[KnownType(typeof(GotoFieldAction))]
	[KnownType(typeof(FirstPageAction))]
	[KnownType(typeof(ToggleVisibilityAction))]
	[KnownType(typeof(SetDeviceFeaturesAction))]
	[KnownType(typeof(SetStyleAction))]
	[KnownType(typeof(SuppressSignalAction))]
	[KnownType(typeof(SetParallelAction))]
	[KnownType(typeof(ShowCustomPageAction))]
	[KnownType(typeof(SetLayoutSetGroupAction))]
	[KnownType(typeof(SetLanguageAction))]
	[KnownType(typeof(SetDataEntrySettingsAction))]
	[KnownType(typeof(NextPageAction))]
	[KnownType(typeof(SaveAction))]
	[KnownType(typeof(QuitAction))]
	[KnownType(typeof(CurrentPageAction))]
	[KnownType(typeof(PreviousPageAction))]
	[KnownType(typeof(NextFieldAction))]
	[KnownType(typeof(SetLayoutSetAction))]
	public abstract class Action : IAction
	{
		/// <summary>
		/// Part of the contract only in this generation. Each subclass overrides it with a constant
		/// getter and an empty setter. DataContractSerializer needs a setter on a DataMember
		/// property. The empty setter lets the value be written and then discarded on read, so the
		/// class, not the XML, decides the kind.
		/// </summary>
		[DataMember]
		public abstract ActionKind Kind { get; set; }
	}

	/// <summary>
	/// Second-generation action set. GotoBlockFieldAction, GotoGroupAction and GotoUriAction have
	/// no suffix but belong here, because they derive from Action2.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	[KnownType(typeof(GotoUriAction))]
	[KnownType(typeof(GotoBlockFieldAction))]
	[KnownType(typeof(GotoGroupAction))]
	[KnownType(typeof(ToggleVisibilityAction2))]
	[KnownType(typeof(ShowCustomPageAction2))]
	[KnownType(typeof(SetDeviceFeaturesAction2))]
	[KnownType(typeof(SetStyleAction2))]
	[KnownType(typeof(SuppressSignalAction2))]
	[KnownType(typeof(SetDataEntrySettingsAction2))]
	[KnownType(typeof(SetLayoutSetAction2))]
	[KnownType(typeof(SetLayoutSetGroupAction2))]
	[KnownType(typeof(SetLanguageAction2))]
	[KnownType(typeof(SaveAction2))]
	[KnownType(typeof(QuitAction2))]
	[KnownType(typeof(CurrentPageAction2))]
	[KnownType(typeof(PreviousPageAction2))]
	[KnownType(typeof(NextFieldAction2))]
	[KnownType(typeof(NextPageAction2))]
	[KnownType(typeof(LastPageAction2))]
	[KnownType(typeof(SetParallelAction2))]
	[KnownType(typeof(GotoFieldAction2))]
	[KnownType(typeof(FirstPageAction2))]
	[KnownType(typeof(AssignFieldAction2))]
	public abstract class Action2 : IAction
	{
		/// <summary>
		/// This is not a DataMember and has no setter, so it is never written. After
		/// deserialization the kind comes only from the concrete class the serializer created.
		/// </summary>
		public abstract ActionKind2 Kind { get; }
	}

	/// <summary>
	/// Third-generation action set. It adds StartSurveyAction compared with the Action2 list.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	[KnownType(typeof(StartSurveyAction))]
	[KnownType(typeof(GotoUriAction3))]
	[KnownType(typeof(GotoBlockFieldAction3))]
	[KnownType(typeof(GotoGroupAction3))]
	[KnownType(typeof(ToggleVisibilityAction3))]
	[KnownType(typeof(ShowCustomPageAction3))]
	[KnownType(typeof(SetDeviceFeaturesAction3))]
	[KnownType(typeof(SetStyleAction3))]
	[KnownType(typeof(SetParallelAction3))]
	[KnownType(typeof(AssignFieldAction3))]
	[KnownType(typeof(FirstPageAction3))]
	[KnownType(typeof(GotoFieldAction3))]
	[KnownType(typeof(SuppressSignalAction3))]
	[KnownType(typeof(NextPageAction3))]
	[KnownType(typeof(NextFieldAction3))]
	[KnownType(typeof(PreviousPageAction3))]
	[KnownType(typeof(LastPageAction3))]
	[KnownType(typeof(CurrentPageAction3))]
	[KnownType(typeof(QuitAction3))]
	[KnownType(typeof(SaveAction3))]
	[KnownType(typeof(SetDataEntrySettingsAction3))]
	[KnownType(typeof(SetLanguageAction3))]
	[KnownType(typeof(SetLayoutSetGroupAction3))]
	[KnownType(typeof(SetLayoutSetAction3))]
	public abstract class Action3 : IAction
	{
		/// <summary>
		/// Kind is left out of the XML, as in Action2, and is fixed by each subclass.
		/// </summary>
		public abstract ActionKind3 Kind { get; }
	}

	/// <summary>
	/// Fourth-generation action set. It adds ProcedureCallAction4 and ConditionalAction4. Because
	/// ConditionalAction4 is listed here and its branches are typed as Action4, conditionals can be
	/// nested inside one another.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	[KnownType(typeof(GotoGroupAction4))]
	[KnownType(typeof(GotoBlockFieldAction4))]
	[KnownType(typeof(GotoUriAction4))]
	[KnownType(typeof(ToggleVisibilityAction4))]
	[KnownType(typeof(ProcedureCallAction4))]
	[KnownType(typeof(ConditionalAction4))]
	[KnownType(typeof(StartSurveyAction4))]
	[KnownType(typeof(ShowCustomPageAction4))]
	[KnownType(typeof(SetStyleAction4))]
	[KnownType(typeof(LastPageAction4))]
	[KnownType(typeof(AssignFieldAction4))]
	[KnownType(typeof(FirstPageAction4))]
	[KnownType(typeof(GotoFieldAction4))]
	[KnownType(typeof(NextPageAction4))]
	[KnownType(typeof(NextFieldAction4))]
	[KnownType(typeof(CurrentPageAction4))]
	[KnownType(typeof(PreviousPageAction4))]
	[KnownType(typeof(SaveAction4))]
	[KnownType(typeof(SetDataEntrySettingsAction4))]
	[KnownType(typeof(SetLanguageAction4))]
	[KnownType(typeof(SetLayoutSetGroupAction4))]
	[KnownType(typeof(SetLayoutSetAction4))]
	[KnownType(typeof(SetParallelAction4))]
	[KnownType(typeof(SuppressSignalAction4))]
	[KnownType(typeof(QuitAction4))]
	[KnownType(typeof(SetDeviceFeaturesAction4))]
	public abstract class Action4 : IAction
	{
		/// <summary>
		/// Kind is left out of the XML and is fixed by each subclass.
		/// </summary>
		public abstract ActionKind4 Kind { get; }
	}

	/// <summary>
	/// Ties the first-generation handler to IHasGetActions, so callers can read its actions without
	/// knowing which generation they have.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
	public class ActionsEventHandler : EventHandler, IHasGetActions
	{
		/// <summary>
		/// The element type is the first-generation base, so only Action subclasses fit. Each
		/// element is written with its concrete type, which is resolved through the KnownType list
		/// on Action.
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Contract DataMember should not be an array.")]
		public System.Collections.Generic.IEnumerable<Action> Actions { get; set; }

        /// <summary>
        /// Returns the Actions reference itself, viewed as IEnumerable&lt;IAction&gt; through the
        /// interface's covariance. Nothing is copied or filtered, and the result is null when
        /// Actions was never set or was absent from the XML.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IAction> GetActions()
        {
            return Actions;
        }
    }

	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class ActionsEventHandler2 : EventHandler2, IHasGetActions
	{
		/// <summary>
		/// Holds only Action2 subclasses. Mixing generations inside one handler does not
		/// type-check.
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Contract DataMember should not be an array.")]
		public System.Collections.Generic.IEnumerable<Action2> Actions { get; set; }

        /// <summary>
        /// Same covariant pass-through as in ActionsEventHandler. It returns the stored sequence,
        /// or null.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IAction> GetActions()
        {
            return Actions;
        }
    }

	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class ActionsEventHandler3 : EventHandler3, IHasGetActions
	{
		/// <summary>
		/// Holds only Action3 subclasses. The member is written in this class's 2013/12 namespace.
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Contract DataMember should not be an array.")]
		public System.Collections.Generic.IEnumerable<Action3> Actions { get; set; }

        /// <summary>
        /// Returns the stored sequence unchanged, typed as IAction.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IAction> GetActions()
        {
            return Actions;
        }
    }

	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class ActionsEventHandler4 : EventHandler4, IHasGetActions
	{
		/// <summary>
		/// Holds only Action4 subclasses, which include conditionals and procedure calls.
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Contract DataMember should not be an array.")]
		public System.Collections.Generic.IEnumerable<Action4> Actions { get; set; }

        /// <summary>
        /// Returns the stored sequence unchanged, typed as IAction. Nested branches of conditionals
        /// are not flattened into it.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IAction> GetActions()
        {
            return Actions;
        }
    }

	/// <summary>
	/// Carries the target field and the value to assign, both as plain strings. No parsing or type
	/// conversion happens in this class.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
	public class AssignFieldAction : Action, IAssignFieldAction, IAssignValueAction, IHasFieldName
	{
		/// <summary>
		/// The override repeats DataMember so the kind is still part of this subclass's contract.
		/// Any incoming value is dropped by the empty setter.
		/// </summary>
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.AssignField; } set { } }

		[DataMember]
		public string FieldName { get; set; }

		/// <summary>
		/// The value is kept as text exactly as received. Turning it into the field's type is left
		/// to whoever runs the action.
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Value", Justification = "This is what we mean.")]
		public string ValueAsString { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class AssignFieldAction2 : Action2, IAssignFieldAction, IAssignValueAction, IHasFieldName
	{
		/// <summary>
		/// Not written to the XML, so only FieldName and ValueAsString reach it.
		/// </summary>
		public override ActionKind2 Kind { get { return ActionKind2.AssignField; } }

		[DataMember]
		public string FieldName { get; set; }

		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Value", Justification = "This is what we mean.")]
		public string ValueAsString { get; set; }
	}
    
    [DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class AssignFieldAction3 : Action3, IAssignFieldAction, IAssignValueAction, IHasFieldName
	{
		/// <summary>
		/// Not written to the XML. The class alone decides that this is an AssignField action.
		/// </summary>
		public override ActionKind3 Kind { get { return ActionKind3.AssignField; } }

		[DataMember]
		public string FieldName { get; set; }

		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Value", Justification = "This is what we mean.")]
		public string ValueAsString { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class AssignFieldAction4 : Action4, IAssignFieldAction, IAssignValueAction, IHasFieldName
	{
		/// <summary>
		/// Not written to the XML. The class alone decides that this is an AssignField action.
		/// </summary>
		public override ActionKind4 Kind { get { return ActionKind4.AssignField; } }

		[DataMember]
		public string FieldName { get; set; }

		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Value", Justification = "This is what we mean.")]
		public string ValueAsString { get; set; }
	}

	/// <summary>
	/// A branch node. It stores one boolean and two lists of actions, and nothing here evaluates
	/// the condition or chooses a branch.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class ConditionalAction4 : Action4, IConditionalAction
	{
		/// <summary>
		/// A stored value only. With false, a caller that follows the usual if/else reading would
		/// take ElseBranch, but that choice is made outside this class.
		/// </summary>
		[DataMember]
		public bool Condition { get; set; }

		/// <summary>
		/// Unlike the handlers' IEnumerable members, the branches are arrays. Elements are Action4,
		/// so a branch may contain another ConditionalAction4.
		/// </summary>
		[DataMember]
		public Action4[] ThenBranch { get; set; }
		/// <summary>
		/// Returns the array itself, viewed as IEnumerable&lt;IAction&gt;. A caller that casts it
		/// back can change the stored elements, and the result is null when the branch is absent.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IAction> GetThenBranch()
		{
			return ThenBranch;
        }

		/// <summary>
		/// May be null or empty when there is nothing to do if the condition is false.
		/// </summary>
		[DataMember]
		public Action4[] ElseBranch { get; set; }
		/// <summary>
		/// Same pass-through as GetThenBranch, applied to the else array.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IAction> GetElseBranch()
		{
			return ElseBranch;
		}

		/// <summary>
		/// Identifies this class as a conditional. It is not written to the XML.
		/// </summary>
		public override ActionKind4 Kind { get { return ActionKind4.Conditional; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
	public class FirstPageAction : Action
	{
		/// <summary>
		/// If the XML carries some other kind value, the empty setter drops it and the getter still
		/// returns FirstPage.
		/// </summary>
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.FirstPage; } set { } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class FirstPageAction2 : Action2
	{
		public override ActionKind2 Kind { get { return ActionKind2.FirstPage; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class FirstPageAction3 : Action3
	{
		public override ActionKind3 Kind { get { return ActionKind3.FirstPage; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class FirstPageAction4 : Action4
	{
		public override ActionKind4 Kind { get { return ActionKind4.FirstPage; } }
	}

	/// <summary>
	/// A second-generation class despite having no suffix. It is registered in the Action2
	/// KnownType list.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class GotoBlockFieldAction : Action2, IHasFieldName
	{
		public override ActionKind2 Kind { get { return ActionKind2.GotoBlockField; } }

		/// <summary>
		/// The name of the block field to jump to, stored as given.
		/// </summary>
		[DataMember]
		public string FieldName { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class GotoBlockFieldAction3 : Action3, IHasFieldName
	{
		public override ActionKind3 Kind { get { return ActionKind3.GotoBlockField; } }

		[DataMember]
		public string FieldName { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class GotoBlockFieldAction4 : Action4, IHasFieldName
	{
		public override ActionKind4 Kind { get { return ActionKind4.GotoBlockField; } }

		[DataMember]
		public string FieldName { get; set; }
	}

	/// <summary>
	/// Keeps the serialized Kind pattern of this generation, next to the target field name.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
	public class GotoFieldAction : Action, IHasFieldName
	{
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.GotoField; } set { } }

		[DataMember]
		public string FieldName { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class GotoFieldAction2 : Action2, IHasFieldName
	{
		public override ActionKind2 Kind { get { return ActionKind2.GotoField; } }

		[DataMember]
		public string FieldName { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class GotoFieldAction3 : Action3, IHasFieldName
	{
		public override ActionKind3 Kind { get { return ActionKind3.GotoField; } }

		[DataMember]
		public string FieldName { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class GotoFieldAction4 : Action4, IHasFieldName
	{
		public override ActionKind4 Kind { get { return ActionKind4.GotoField; } }

		[DataMember]
		public string FieldName { get; set; }
	}

	/// <summary>
	/// Second-generation class with no suffix. The target group is identified only by its name
	/// string.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class GotoGroupAction : Action2, IGotoGroupAction
	{
		public override ActionKind2 Kind { get { return ActionKind2.GotoGroup; } }

		[DataMember]
		public string GroupName { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class GotoGroupAction3 : Action3, IGotoGroupAction
	{
		public override ActionKind3 Kind { get { return ActionKind3.GotoGroup; } }

		[DataMember]
		public string GroupName { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class GotoGroupAction4 : Action4, IGotoGroupAction
	{
		public override ActionKind4 Kind { get { return ActionKind4.GotoGroup; } }

		[DataMember]
		public string GroupName { get; set; }
	}

	/// <summary>
	/// Second-generation class with no suffix. Uri is a plain string and is not checked or parsed
	/// here.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class GotoUriAction : Action2, IGotoUriAction
	{
		public override ActionKind2 Kind { get { return ActionKind2.GotoUri; } }

		[DataMember]
		public string Uri { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class GotoUriAction3 : Action3, IGotoUriAction
	{
		public override ActionKind3 Kind { get { return ActionKind3.GotoUri; } }

		[DataMember]
		public string Uri { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class GotoUriAction4 : Action4, IGotoUriAction
	{
		public override ActionKind4 Kind { get { return ActionKind4.GotoUri; } }

		[DataMember]
		public string Uri { get; set; }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
	public class LastPageAction : Action
	{
		/// <summary>
		/// Kind is written to the XML but ignored on read. LastPage always comes from the getter.
		/// </summary>
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.LastPage; } set { } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class LastPageAction2 : Action2
	{
		public override ActionKind2 Kind { get { return ActionKind2.LastPage; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class LastPageAction3 : Action3
	{
		public override ActionKind3 Kind { get { return ActionKind3.LastPage; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class LastPageAction4 : Action4
	{
		public override ActionKind4 Kind { get { return ActionKind4.LastPage; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
	public class NextFieldAction : Action
	{
		/// <summary>
		/// Same fixed-kind pattern as the other first-generation actions. This class carries no
		/// extra data.
		/// </summary>
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.NextField; } set { } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class NextFieldAction2 : Action2
	{
		public override ActionKind2 Kind { get { return ActionKind2.NextField; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class NextFieldAction3 : Action3
	{
		public override ActionKind3 Kind { get { return ActionKind3.NextField; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class NextFieldAction4 : Action4
	{
		public override ActionKind4 Kind { get { return ActionKind4.NextField; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
	public class NextPageAction : Action
	{
		/// <summary>
		/// Kind is written but ignored on read, so deserializing any NextPageAction yields
		/// NextPage.
		/// </summary>
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.NextPage; } set { } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class NextPageAction2 : Action2
	{
		public override ActionKind2 Kind { get { return ActionKind2.NextPage; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class NextPageAction3 : Action3
	{
		public override ActionKind3 Kind { get { return ActionKind3.NextPage; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class NextPageAction4 : Action4
	{
		public override ActionKind4 Kind { get { return ActionKind4.NextPage; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
	public class PreviousPageAction : Action
	{
		/// <summary>
		/// Kind is written but ignored on read, so deserializing any PreviousPageAction yields
		/// PreviousPage.
		/// </summary>
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.PreviousPage; } set { } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class PreviousPageAction2 : Action2
	{
		public override ActionKind2 Kind { get { return ActionKind2.PreviousPage; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class PreviousPageAction3 : Action3
	{
		public override ActionKind3 Kind { get { return ActionKind3.PreviousPage; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class PreviousPageAction4 : Action4
	{
		public override ActionKind4 Kind { get { return ActionKind4.PreviousPage; } }
	}

	/// <summary>
	/// The only action here that carries an expression. It serves both procedure call interfaces
	/// from the same stored Expression2.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class ProcedureCallAction4 : Action4, IProcedureCallAction2, IProcedureCallAction
	{
		public override ActionKind4 Kind { get { return ActionKind4.ProcedureCall; } }

		/// <summary>
		/// Expression2 is a data contract type from the Expressions namespace, so the serializer
		/// has to know its concrete subclasses as well.
		/// </summary>
		[DataMember]
        public Expression2 Expression { get; set; }

        /// <summary>
        /// Returns the stored Expression2 reference typed as IExpression, with no copy and no
        /// evaluation. The result is null when no expression was set.
        /// </summary>
        public IExpression GetExpression()
        {
            return Expression;
        }
    }

	[DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
	public class SaveAction : Action
	{
		/// <summary>
		/// Kind is written but ignored on read, so deserializing any SaveAction yields Save.
		/// </summary>
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.Save; } set { } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
	public class SaveAction2 : Action2
	{
		public override ActionKind2 Kind { get { return ActionKind2.Save; } }
	}

	[DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
	public class SaveAction3 : Action3
	{
		public override ActionKind3 Kind { get { return ActionKind3.Save; } }
	}

	/// <summary>
	/// Last of the fourth-generation actions shown here. Like every other Action4 subclass, it
	/// carries no data beyond its fixed kind.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
	public class SaveAction4 : Action4
	{
		public override ActionKind4 Kind { get { return ActionKind4.Save; } }
	}
}
