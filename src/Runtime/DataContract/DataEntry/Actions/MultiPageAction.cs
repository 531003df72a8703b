/*
 * Data contracts for a request that bundles several actions into one page-response step, with one
 * class per XML namespace version. Each class derives from the page-response base of its version
 * and holds a serialized Actions sequence typed to that version's event-handling action class,
 * plus a string-to-string Features dictionary. From the 2014March version on, each class also
 * holds a ControlID exposed through IHasControlID. GetActions bridges the typed sequence to
 * IMultiPageAction callers as IEnumerable<IAction>, so code that processes the bundle can iterate
 * any version without knowing its concrete action type.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    #region Using directives

    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

    #endregion

    /// <summary>
    /// The 2013March class is the only one in this group whose ActionType is a DataMember of the
    /// old enum.
    /// </summary>
    [DataContract(Namespace = Constants.XmlNamespace2013March)]
    public class MultiPageAction
      : PageResponseAction,
        IMultiPageAction
    {
        // Old versions use enum for JSON deserializing
        [DataMember]
        public override ActionType ActionType
        {
            get
            {
                return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.MultiPage;
            }

            // The empty setter lets the serializer assign the member while GoToFirstPage-style
            // fixing keeps MultiPage as the only value ever read.
            set { }
        }

        /// <summary>
        /// The element type is the 2013March Action class. Each later version names a later action
        /// class, and Action4 is shared by the 2014March and 2014September classes.
        /// </summary>
        [DataMember]
        public IEnumerable<Common.EventHandling.Action> Actions { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        /// <summary>
        /// Returns the same sequence object, not a copy, and relies on IEnumerable&lt;T&gt;
        /// covariance to present Action elements as IAction. A null Actions yields null rather than
        /// an empty sequence, and a lazy sequence is enumerated only when the caller iterates it.
        /// </summary>
        public IEnumerable<IAction> GetActions()
        {
            return this.Actions;
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2013September)]
    public class MultiPageAction2
        : PageResponseAction2,
            IMultiPageAction
    {
        /// <summary>
        /// This override has no DataMember attribute, so from this version on the bundle's action
        /// type is implied by the class.
        /// </summary>
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.MultiPage;
            }
        }

        [DataMember]
        public IEnumerable<Common.EventHandling.Action2> Actions { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        /// <summary>
        /// This is the same pass-through as in the 2013March class: the Action2 sequence is
        /// returned as is, null included.
        /// </summary>
        public IEnumerable<IAction> GetActions()
        {
            return this.Actions;
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2013December)]
    public class MultiPageAction3
        : PageResponseAction3,
            IMultiPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.MultiPage;
            }
        }

        [DataMember]
        public IEnumerable<Common.EventHandling.Action3> Actions { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        public IEnumerable<IAction> GetActions()
        {
            return this.Actions;
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014March)]
    public class MultiPageAction4
        : PageResponseAction4,
            IMultiPageAction,
            IHasControlID
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.MultiPage;
            }
        }

        /// <summary>
        /// Action4 is the element type here and again in MultiPageAction5, so these two versions
        /// share the same nested action contract.
        /// </summary>
        [DataMember]
        public IEnumerable<Common.EventHandling.Action4> Actions { get; set; }

        /// <summary>
        /// Features is a Dictionary, so keys are unique by construction; nothing here restricts
        /// which keys or values appear.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> Features { get ; set; }

        /// <summary>
        /// ControlID first appears in this version. It is a plain string with no check, so null or
        /// empty values pass through.
        /// </summary>
        [DataMember]
        public string ControlID { get; set; }

        public IEnumerable<IAction> GetActions()
        {
            return this.Actions;
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014September)]
    public class MultiPageAction5
        : PageResponseAction5,
            IMultiPageAction,
            IHasControlID
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.MultiPage;
            }
        }

        [DataMember]
        public IEnumerable<Common.EventHandling.Action4> Actions { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        [DataMember]
        public string ControlID { get; set; }
        
        /// <summary>
        /// This upcasts the Action4 sequence to IAction without copying it, so changes made through
        /// Actions remain visible to callers that hold the result.
        /// </summary>
        public IEnumerable<IAction> GetActions()
    {
        return this.Actions;
    }
}

    [DataContract(Namespace = Constants.XmlNamespace2014December)]
    public class MultiPageAction6
        : PageResponseAction6,
            IMultiPageAction,
            IHasControlID
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.MultiPage;
            }
        }

        /// <summary>
        /// The 2014December class moves to Action5, so nested actions here use that version's
        /// contract.
        /// </summary>
        [DataMember]
        public IEnumerable<Common.EventHandling.Action5> Actions { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        [DataMember]
        public string ControlID { get; set; }

        public IEnumerable<IAction> GetActions()
        {
            return this.Actions;
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2015June)]
    public class MultiPageAction7
        : PageResponseAction7,
            IMultiPageAction,
            IHasControlID
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.MultiPage;
            }
        }

        [DataMember]
        public IEnumerable<Common.EventHandling.Action6> Actions { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        [DataMember]
        public string ControlID { get; set; }

        public IEnumerable<IAction> GetActions()
        {
            return this.Actions;
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace201511)]
    public class MultiPageAction201511
        : PageResponseAction201511,
            IMultiPageAction,
            IHasControlID
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.MultiPage;
            }
        }

        [DataMember]
        public IEnumerable<Common.EventHandling.Action201511> Actions { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        [DataMember]
        public string ControlID { get; set; }

        public IEnumerable<IAction> GetActions()
        {
            return this.Actions;
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace201603)]
    public class MultiPageAction201603
        : PageResponseAction201603,
            IMultiPageAction,
            IHasControlID
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.MultiPage;
            }
        }

        [DataMember]
        public IEnumerable<Common.EventHandling.Action201603> Actions { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        [DataMember]
        public string ControlID { get; set; }

        public IEnumerable<IAction> GetActions()
        {
            return this.Actions;
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace201606)]
    public class MultiPageAction201606
        : PageResponseAction201606,
            IMultiPageAction,
            IHasControlID
    {
        /// <summary>
        /// ActionType3 is returned because PageResponseAction201606 declares that type for the
        /// overridden property.
        /// </summary>
        public override ActionType3 ActionType
        {
            get
            {
                return ActionType3.MultiPage;
            }
        }

        [DataMember]
        public IEnumerable<Common.EventHandling.Action201606> Actions { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        [DataMember]
        public string ControlID { get; set; }

        /// <summary>
        /// The Action201606 elements are exposed as IAction through the same reference, and a null
        /// Actions still comes back as null.
        /// </summary>
        public IEnumerable<IAction> GetActions()
        {
            return this.Actions;
        }
    }
}
