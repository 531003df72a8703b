/*
 * Declares serializable data-contract classes that describe the lists of actions attached to event
 * handlers. The classes come in parallel families marked by the suffixes 5, 6, 201511, 201603 and
 * 201606, and each family has its own data-contract namespace. In each family an
 * ActionsEventHandler holds the ordered action list, and every concrete action reports a fixed
 * Kind. For the 6, 201511, 201603 and 201606 families, an abstract action base uses KnownType to
 * name the concrete subclasses that the serializer may restore for list elements. Conditional
 * actions hold further arrays of the same base type, so a handler's actions can form a tree. The
 * Get* methods return the stored properties as interface-typed sequences, so callers can walk any
 * family through IAction and related interfaces without knowing the suffix.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    using Layout = global::PritaNor.Blaise.Runtime.DataContract.Layout.Types;
    using Expressions = global::PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
    
    /// <summary>
    /// Handler for the 5 family whose only serialized payload is Actions. The data-contract
    /// serializer matches elements by name and namespace, so data written under another namespace
    /// will not map onto this class.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2014/12")]
    public class ActionsEventHandler5 : EventHandler5, IHasGetActions
    {
        
        /// <summary>
        /// Ordered action list declared on the Action5 base, so it can hold any concrete action of
        /// that family. It stays null unless deserialization or a caller assigns it.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Collections.Generic.IEnumerable<Action5> Actions
        {
            get;
            set;
        }
        
        /// <summary>
        /// Satisfies IHasGetActions by an implicit covariant reference conversion to
        /// IEnumerable&lt;IAction&gt;. No copy is made: the caller gets the same sequence in the
        /// same order, or null when Actions is null.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<IAction> GetActions()
        {
            return Actions;
        }
    }
    
    /// <summary>
    /// Action in the 5 family whose only data is the CustomProperties array; its Kind is fixed to
    /// Custom.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2014/12")]
    public class CustomAction : Action5, ICustomAction
    {
        
        /// <summary>
        /// Kind has no DataMember, so it is never written to or read from the serialized form.
        /// After deserialization it comes from the concrete class, so the kind cannot disagree with
        /// the type.
        /// </summary>
        public override ActionKind5 Kind
        {
            get
            {
                return ActionKind5.Custom;
            }
        }
        
        /// <summary>
        /// Custom properties of the concrete CustomProperty2 type; null when the data supplies
        /// none.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Layout::CustomProperty2[] CustomProperties
        {
            get;
            set;
        }
        
        /// <summary>
        /// Returns the array viewed as IEnumerable&lt;ICustomProperty&gt; through array covariance,
        /// so callers get the same instance and must be ready for null.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<Layout::ICustomProperty> GetCustomProperties() {
            return CustomProperties;
        }
    }
    
    /// <summary>
    /// Branching action that only holds data: a bool Condition and two action arrays. Nothing in
    /// this class evaluates the condition or picks a branch; that is left to whoever reads it
    /// through IConditionalAction.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2014/12")]
    public class ConditionalAction5 : Action5, IConditionalAction
    {
        
        /// <summary>
        /// Boolean test stored as serialized. In this class it is the only form the condition
        /// takes.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Condition
        {
            get;
            set;
        }
        
        /// <summary>
        /// Actions for the true case, declared as Action5 elements. A branch may itself contain
        /// another ConditionalAction5, so nesting can go to any depth.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Action5[] ThenBranch
        {
            get;
            set;
        }
        
        /// <summary>
        /// Actions for the false case. It may be null or empty, and GetElseBranch passes that value
        /// through unchanged.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Action5[] ElseBranch
        {
            get;
            set;
        }
        
        public override ActionKind5 Kind
        {
            get
            {
                return ActionKind5.Conditional;
            }
        }

        /// <summary>
        /// Both branch getters convert the arrays to IEnumerable&lt;IAction&gt; without copying, so
        /// a missing branch comes back as null rather than as an empty sequence.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<IAction> GetThenBranch() {
            return ThenBranch;
        }
        
        public global::System.Collections.Generic.IEnumerable<IAction> GetElseBranch() {
            return ElseBranch;
        }
    }
    
    /// <summary>
    /// Assignment action described only by two strings: the target field's name and the value in
    /// text form. Any parsing or conversion of ValueAsString happens outside this class.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2014/12")]
    public class AssignFieldAction5 : Action5, IAssignFieldAction, IAssignValueAction, IHasFieldName
    {
        
        public override ActionKind5 Kind
        {
            get
            {
                return ActionKind5.AssignField;
            }
        }
        
        /// <summary>
        /// Target field name exactly as it appears in the data. Null or empty values are not
        /// rejected here.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldName
        {
            get;
            set;
        }
        
        /// <summary>
        /// Value kept as a string whatever the target field's type. Turning it into a typed value
        /// is the consumer's job.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ValueAsString
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Action with no data members of its own. Its meaning rests entirely on the Kind value
    /// CurrentPage, so its serialized element carries no content.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2014/12")]
    public class CurrentPageAction5 : Action5
    {
        
        public override ActionKind5 Kind
        {
            get
            {
                return ActionKind5.CurrentPage;
            }
        }
    }
    
    // Abstract root of the 6 family. Wherever Action6 is the declared type, as in
    // ActionsEventHandler6.Actions and the ConditionalAction6 branches, the serializer accepts
    // only the subclasses listed here and raises an error for any other type. A new Action6
    // subclass must therefore be added to this list as well.
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/06")]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(FirstPageAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PrintAction))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PreviousFieldAction))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetControlPropertyAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ConditionalAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ProcedureCallAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(StartSurveyAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoUriAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoBlockFieldAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoGroupAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ToggleVisibilityAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ShowCustomPageAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(AssignFieldAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetDeviceFeaturesAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SuppressSignalAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetParallelAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLayoutSetAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLayoutSetGroupAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLanguageAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetDataEntrySettingsAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SaveAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(QuitAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(CurrentPageAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PreviousPageAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(NextPageAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoFieldAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetStyleAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(LastPageAction6))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(NextFieldAction6))]
    public abstract class Action6 : object, IAction
    {
        
        // Each subclass returns a constant. Because the property has no DataMember, the value is
        // never part of the serialized data.
        public abstract ActionKind6 Kind
        {
            get;
        }
    }
    
    /// <summary>
    /// Same shape as CustomAction, but it derives from Action6, reports ActionKind6 and uses the 6
    /// family's namespace. The two classes are therefore not interchangeable in serialized data.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/06")]
    public class CustomAction6 : Action6, ICustomAction
    {
        
        public override ActionKind6 Kind
        {
            get
            {
                return ActionKind6.Custom;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Layout::CustomProperty2[] CustomProperties
        {
            get;
            set;
        }
        
        public global::System.Collections.Generic.IEnumerable<Layout::ICustomProperty> GetCustomProperties() {
            return CustomProperties;
        }
    }
    
    /// <summary>
    /// Conditional action that serializes both the bool Condition and ConditionAsExpression. Both
    /// are kept side by side, and this class does not decide which one governs.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/06")]
    public class ConditionalAction6 : Action6, IConditionalAction, IHasConditionAsExpression, IHasGetConditionAsExpression
    {
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Condition
        {
            get;
            set;
        }
        
        /// <summary>
        /// Branch elements are declared as Action6, so only the types in Action6's KnownType list
        /// are accepted inside them, including nested ConditionalAction6 instances.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Action6[] ThenBranch
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Action6[] ElseBranch
        {
            get;
            set;
        }
        
        /// <summary>
        /// Condition in expression form, of type Expression2; null when the data supplies none.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Expressions::Expression2 ConditionAsExpression
        {
            get;
            set;
        }
        
        public override ActionKind6 Kind
        {
            get
            {
                return ActionKind6.Conditional;
            }
        }

        public global::System.Collections.Generic.IEnumerable<IAction> GetThenBranch() {
            return ThenBranch;
        }
        
        public global::System.Collections.Generic.IEnumerable<IAction> GetElseBranch() {
            return ElseBranch;
        }
        
        /// <summary>
        /// Implicit reference conversion from Expression2 to IExpression. Nothing is evaluated or
        /// copied, and null passes through.
        /// </summary>
        public Expressions::IExpression GetConditionAsExpression() {
            return ConditionAsExpression;
        }
    }
    
    /// <summary>
    /// Same two-string assignment as AssignFieldAction5, under ActionKind6 and the 6 family's
    /// namespace.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/06")]
    public class AssignFieldAction6 : Action6, IAssignFieldAction, IAssignValueAction, IHasFieldName
    {
        
        public override ActionKind6 Kind
        {
            get
            {
                return ActionKind6.AssignField;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldName
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ValueAsString
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Data-less action whose meaning comes only from ActionKind6.CurrentPage.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/06")]
    public class CurrentPageAction6 : Action6
    {
        
        public override ActionKind6 Kind
        {
            get
            {
                return ActionKind6.CurrentPage;
            }
        }
    }
    
    /// <summary>
    /// Handler for the 6 family. Declaring its list on Action6 ties the accepted element types to
    /// Action6's KnownType list.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/06")]
    public class ActionsEventHandler6 : EventHandler6, IHasGetActions
    {
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Collections.Generic.IEnumerable<Action6> Actions
        {
            get;
            set;
        }
        
        /// <summary>
        /// Covariant view of Actions as IEnumerable&lt;IAction&gt;; same instance, same order, null
        /// when unset.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<IAction> GetActions()
        {
            return Actions;
        }
    }
    
    // Abstract root of the 201511 family. Its KnownType list includes FinishAction201511, while
    // Action6 lists no Finish class, so a Finish action is accepted in this family's lists but not
    // in Action6 lists.
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/11")]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(LastPageAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ToggleVisibilityAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoBlockFieldAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoFieldAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoUriAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(StartSurveyAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ProcedureCallAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ConditionalAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetControlPropertyAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PreviousFieldAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PrintAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(FinishAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(NextPageAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ShowCustomPageAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(FirstPageAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoGroupAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetStyleAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(NextFieldAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PreviousPageAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(CurrentPageAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetDeviceFeaturesAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SaveAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(AssignFieldAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(QuitAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLanguageAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLayoutSetGroupAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLayoutSetAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetParallelAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetDataEntrySettingsAction201511))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SuppressSignalAction201511))]
    public abstract class Action201511 : object, IAction
    {
        
        // Constant per subclass and not serialized, like the Kind members of the other families.
        public abstract ActionKind201511 Kind
        {
            get;
        }
    }
    
    /// <summary>
    /// Same structure as ConditionalAction6: a bool Condition, an Expression2 ConditionAsExpression
    /// and two branch arrays, here declared on Action201511.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/11")]
    public class ConditionalAction201511 : Action201511, IConditionalAction, IHasConditionAsExpression, IHasGetConditionAsExpression
    {
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Condition
        {
            get;
            set;
        }
        
        /// <summary>
        /// Branch arrays accept only types known to Action201511, so actions from another family
        /// cannot be nested here.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Action201511[] ThenBranch
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Action201511[] ElseBranch
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Expressions::Expression2 ConditionAsExpression
        {
            get;
            set;
        }
        
        public override ActionKind201511 Kind
        {
            get
            {
                return ActionKind201511.Conditional;
            }
        }

        public global::System.Collections.Generic.IEnumerable<IAction> GetThenBranch() {
            return ThenBranch;
        }
        
        public global::System.Collections.Generic.IEnumerable<IAction> GetElseBranch() {
            return ElseBranch;
        }
        
        /// <summary>
        /// Exposes the Expression2 through IExpression with no evaluation; returns null when unset.
        /// </summary>
        public Expressions::IExpression GetConditionAsExpression() {
            return ConditionAsExpression;
        }
    }
    
    /// <summary>
    /// Custom-property action for the 201511 family; the data matches CustomAction6, but Kind comes
    /// from ActionKind201511.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/11")]
    public class CustomAction201511 : Action201511, ICustomAction
    {
        
        public override ActionKind201511 Kind
        {
            get
            {
                return ActionKind201511.Custom;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Layout::CustomProperty2[] CustomProperties
        {
            get;
            set;
        }
        
        /// <summary>
        /// Array-covariant view of CustomProperties; same instance, or null.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<Layout::ICustomProperty> GetCustomProperties() {
            return CustomProperties;
        }
    }
    
    /// <summary>
    /// Data-less action identified only by ActionKind201511.CurrentPage.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/11")]
    public class CurrentPageAction201511 : Action201511
    {
        
        public override ActionKind201511 Kind
        {
            get
            {
                return ActionKind201511.CurrentPage;
            }
        }
    }
    
    /// <summary>
    /// Two-string field assignment for the 201511 family, with the same members as the earlier
    /// AssignField classes.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/11")]
    public class AssignFieldAction201511 : Action201511, IAssignFieldAction, IAssignValueAction, IHasFieldName
    {
        
        public override ActionKind201511 Kind
        {
            get
            {
                return ActionKind201511.AssignField;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldName
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ValueAsString
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Handler for the 201511 family whose list elements are restricted to Action201511's known
    /// types.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2015/11")]
    public class ActionsEventHandler201511 : EventHandler201511, IHasGetActions
    {
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Collections.Generic.IEnumerable<Action201511> Actions
        {
            get;
            set;
        }
        
        public global::System.Collections.Generic.IEnumerable<IAction> GetActions()
        {
            return Actions;
        }
    }
    
    /// <summary>
    /// Handler for the 201603 family. It appears in source before its Action201603 base, but
    /// declaration order matters neither to C# nor to the serializer.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/03")]
    public class ActionsEventHandler201603 : EventHandler201603, IHasGetActions
    {
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Collections.Generic.IEnumerable<Action201603> Actions
        {
            get;
            set;
        }
        
        public global::System.Collections.Generic.IEnumerable<IAction> GetActions()
        {
            return Actions;
        }
    }
    
    // Abstract root of the 201603 family. Beyond the types listed for Action201511, its list also
    // includes AssignFieldPropertyAction201603 and GotoParallelEndAction201603, neither of which
    // Action201511 lists.
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/03")]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLayoutSetGroupAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLayoutSetAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetParallelAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SuppressSignalAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ShowCustomPageAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetDeviceFeaturesAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ToggleVisibilityAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLanguageAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetStyleAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetDataEntrySettingsAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoGroupAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(QuitAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(CurrentPageAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PreviousPageAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(NextFieldAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(NextPageAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(LastPageAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoFieldAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(FirstPageAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(AssignFieldAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SaveAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoBlockFieldAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ConditionalAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoUriAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoParallelEndAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(FinishAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PrintAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PreviousFieldAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(AssignFieldPropertyAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetControlPropertyAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ProcedureCallAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(StartSurveyAction201603))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomAction201603))]
    public abstract class Action201603 : object, IAction
    {
        
        public abstract ActionKind201603 Kind
        {
            get;
        }
    }
    
    /// <summary>
    /// Data-less action identified only by ActionKind201603.CurrentPage.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/03")]
    public class CurrentPageAction201603 : Action201603
    {
        
        public override ActionKind201603 Kind
        {
            get
            {
                return ActionKind201603.CurrentPage;
            }
        }
    }
    
    /// <summary>
    /// Plain field assignment for the 201603 family. Its Kind is AssignField, which separates it
    /// from AssignFieldPropertyAction201603 even though both carry FieldName and ValueAsString.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/03")]
    public class AssignFieldAction201603 : Action201603, IAssignFieldAction, IAssignValueAction, IHasFieldName
    {
        
        public override ActionKind201603 Kind
        {
            get
            {
                return ActionKind201603.AssignField;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldName
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ValueAsString
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Conditional action for the 201603 family with the same members as ConditionalAction201511.
    /// Its branches are declared on Action201603 and its condition expression is still Expression2.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/03")]
    public class ConditionalAction201603 : Action201603, IConditionalAction, IHasConditionAsExpression, IHasGetConditionAsExpression
    {
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Condition
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Action201603[] ThenBranch
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Action201603[] ElseBranch
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Expressions::Expression2 ConditionAsExpression
        {
            get;
            set;
        }
        
        public override ActionKind201603 Kind
        {
            get
            {
                return ActionKind201603.Conditional;
            }
        }

        public global::System.Collections.Generic.IEnumerable<IAction> GetThenBranch() {
            return ThenBranch;
        }
        
        public global::System.Collections.Generic.IEnumerable<IAction> GetElseBranch() {
            return ElseBranch;
        }
        
        public Expressions::IExpression GetConditionAsExpression() {
            return ConditionAsExpression;
        }
    }
    
    /// <summary>
    /// Assignment that adds a third string, FieldPropertyName, to FieldName and ValueAsString. It
    /// shares the IAssignValueAction and IHasFieldName interfaces with AssignFieldAction201603, but
    /// Kind reports AssignFieldProperty and it implements IAssignFieldPropertyAction instead of
    /// IAssignFieldAction.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/03")]
    public class AssignFieldPropertyAction201603 : Action201603, IAssignFieldPropertyAction, IAssignValueAction, IHasFieldName
    {
        
        public override ActionKind201603 Kind
        {
            get
            {
                return ActionKind201603.AssignFieldProperty;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldName
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ValueAsString
        {
            get;
            set;
        }
        
        /// <summary>
        /// Serialized as a plain string, null when absent, and not checked here against FieldName.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldPropertyName
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Handler for the 201606 family; its Actions list accepts only types known to Action201606.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/06")]
    public class ActionsEventHandler201606 : EventHandler201606, IHasGetActions
    {
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Collections.Generic.IEnumerable<Action201606> Actions
        {
            get;
            set;
        }
        
        public global::System.Collections.Generic.IEnumerable<IAction> GetActions()
        {
            return Actions;
        }
    }
    
    // Abstract root of the 201606 family. Its list adds DialNumberAction201606, which none of the
    // other action bases in this file list.
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/06")]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ProcedureCallAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoGroupAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoBlockFieldAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoUriAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(StartSurveyAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ConditionalAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(AssignFieldPropertyAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PreviousFieldAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PrintAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(FinishAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ToggleVisibilityAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoParallelEndAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(DialNumberAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetControlPropertyAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ShowCustomPageAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLayoutSetAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetStyleAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(FirstPageAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GotoFieldAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(LastPageAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(NextPageAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(NextFieldAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetDeviceFeaturesAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(PreviousPageAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(CurrentPageAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(QuitAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SaveAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetDataEntrySettingsAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLanguageAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetLayoutSetGroupAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SetParallelAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SuppressSignalAction201606))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(AssignFieldAction201606))]
    public abstract class Action201606 : object, IAction
    {
        
        public abstract ActionKind201606 Kind
        {
            get;
        }
    }
    
    /// <summary>
    /// Unlike the earlier conditional classes, ConditionAsExpression here is of type
    /// Expression201606. The class implements IHasGetConditionAsExpression but not
    /// IHasConditionAsExpression, so code that tests for IHasConditionAsExpression will not match
    /// it.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/06")]
    public class ConditionalAction201606 : Action201606, IConditionalAction, IHasGetConditionAsExpression
    {
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Condition
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Action201606[] ThenBranch
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Action201606[] ElseBranch
        {
            get;
            set;
        }
        
        /// <summary>
        /// Serialized as Expression201606, so data written with the Expression2 form of the earlier
        /// classes does not map onto this member.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Expressions::Expression201606 ConditionAsExpression
        {
            get;
            set;
        }
        
        public override ActionKind201606 Kind
        {
            get
            {
                return ActionKind201606.Conditional;
            }
        }

        public global::System.Collections.Generic.IEnumerable<IAction> GetThenBranch() {
            return ThenBranch;
        }
        
        public global::System.Collections.Generic.IEnumerable<IAction> GetElseBranch() {
            return ElseBranch;
        }
        
        /// <summary>
        /// Expression201606 converts implicitly to IExpression, so callers can still read the
        /// condition through the shared getter interface; null passes through.
        /// </summary>
        public Expressions::IExpression GetConditionAsExpression() {
            return ConditionAsExpression;
        }
    }
    
    /// <summary>
    /// Field-property assignment that adds FieldNameAsExpression and implements
    /// IHasFieldNameAsExpression. Both the plain FieldName and the expression form are serialized,
    /// and nothing here reconciles them.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/06")]
    public class AssignFieldPropertyAction201606 : Action201606, IAssignFieldPropertyAction, IAssignValueAction, IHasFieldName, IHasFieldNameAsExpression
    {
        
        public override ActionKind201606 Kind
        {
            get
            {
                return ActionKind201606.AssignFieldProperty;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldName
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ValueAsString
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldPropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Field name in expression form, of type Expression201606; null when the data supplies
        /// only the string FieldName.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Expressions::Expression201606 FieldNameAsExpression
        {
            get;
            set;
        }
    }
    
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/06")]
    public class CurrentPageAction201606 : Action201606
    {
        
        public override ActionKind201606 Kind
        {
            get
            {
                return ActionKind201606.CurrentPage;
            }
        }
    }
    
    /// <summary>
    /// Plain field assignment for the 201606 family. Like AssignFieldPropertyAction201606, it
    /// carries the target both as the string FieldName and as FieldNameAsExpression.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/common/2016/06")]
    public class AssignFieldAction201606 : Action201606, IAssignFieldAction, IAssignValueAction, IHasFieldName, IHasFieldNameAsExpression
    {
        
        public override ActionKind201606 Kind
        {
            get
            {
                return ActionKind201606.AssignField;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldName
        {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ValueAsString
        {
            get;
            set;
        }

        /// <summary>
        /// Expression form of the target field, serialized alongside FieldName; either may be null,
        /// and no precedence between them is set in this class.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Expressions::Expression201606 FieldNameAsExpression
        {
            get;
            set;
        }
    }
}
