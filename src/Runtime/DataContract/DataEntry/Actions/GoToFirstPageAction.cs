/*
 * Data contracts for the go-to-first-page action, with one class per XML namespace version from
 * 2013March through 201606. Each class derives from the page-response base of its own version and
 * implements IGoToFirstPageAction, and none adds data of its own. The only member is an ActionType
 * override that hard-codes GoToFirstPage. The oldest class exposes ActionType as a serialized
 * member of the old ActionType enum. The later classes return ActionType2 from a getter-only
 * override, and the 201606 class returns ActionType3.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    #region Using directives

    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

    #endregion

    /// <summary>
    /// The namespace constant binds this class to the 2013March contract. DataContractSerializer
    /// matches a message to a type by contract name and namespace, so each version keeps its own
    /// namespace.
    /// </summary>
    [DataContract(Namespace = Constants.XmlNamespace2013March)]
    public class GoToFirstPageAction
      : PageResponseAction,
        IGoToFirstPageAction
    {
        // Old versions use enum for JSON deserializing
        [DataMember]
        public override PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType ActionType
        {
            get
            {
                // The getter ignores whatever was read during deserialization, so a message that
                // carries another action type still yields GoToFirstPage here.
                return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.GoToFirstPage;
            }
            // DataContractSerializer needs a setter on a property marked DataMember. The empty
            // body lets deserialization assign the member while discarding the incoming value.
            set { }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2013September)]
    public class GoToFirstPageAction2
        : PageResponseAction2,
            IGoToFirstPageAction
    {
        /// <summary>
        /// From this version on the override carries no DataMember attribute, so this member does
        /// not write the action type into the message; the class itself implies it.
        /// </summary>
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFirstPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2013December)]
    public class GoToFirstPageAction3
        : PageResponseAction3,
            IGoToFirstPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFirstPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014March)]
    public class GoToFirstPageAction4
        : PageResponseAction4,
            IGoToFirstPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFirstPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014September)]
    public class GoToFirstPageAction5
        : PageResponseAction5,
            IGoToFirstPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFirstPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014December)]
    public class GoToFirstPageAction6
        : PageResponseAction6,
            IGoToFirstPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFirstPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2015June)]
    public class GoToFirstPageAction7
        : PageResponseAction7,
            IGoToFirstPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFirstPage;
            }
        }
    }
   
    [DataContract(Namespace = Constants.XmlNamespace201511)]
    public class GoToFirstPageAction201511
        : PageResponseAction201511,
            IGoToFirstPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFirstPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace201603)]
    public class GoToFirstPageAction201603
        : PageResponseAction201603,
            IGoToFirstPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFirstPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace201606)]
    public class GoToFirstPageAction201606
        : PageResponseAction201606,
            IGoToFirstPageAction
    {
        /// <summary>
        /// ActionType3 is required here because the override must match the property type that
        /// PageResponseAction201606 declares.
        /// </summary>
        public override ActionType3 ActionType
        {
            get
            {
                return ActionType3.GoToFirstPage;
            }
        }
    }
}
