/*
 * Data contracts for the go-to-next-page action, with one class per XML namespace version. Each
 * class pairs the page-response base of its version with IGoToNextPageAction and adds only an
 * ActionType override that always reports GoToNextPage. In the 2013March class that override is a
 * DataMember of the old ActionType enum with a setter that does nothing. Versions from
 * 2013September onward return ActionType2 from a getter alone, and the 201606 class returns
 * ActionType3 to match its base.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    #region Using directives

    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

    #endregion

    /// <summary>
    /// This is the oldest contract, tied to the 2013March namespace. It is the only class in this
    /// group whose action type is itself a serialized member.
    /// </summary>
    [DataContract(Namespace = Constants.XmlNamespace2013March)]
    public class GoToNextPageAction
      : PageResponseAction,
        IGoToNextPageAction
    {
        // Old versions use enum for JSON deserializing
        [DataMember]
        public override PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType ActionType
        {
            get
            {
                // The fixed return value means the type of a deserialized instance is set by the
                // class chosen and not by the message content.
                return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.GoToNextPage;
            }
            // The setter exists only so the serializer can assign this DataMember; any value it
            // receives is dropped.
            set { }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2013September)]
    public class GoToNextPageAction2
        : PageResponseAction2,
            IGoToNextPageAction
    {
        /// <summary>
        /// The getter alone is enough because this override is not a DataMember, so the serializer
        /// never needs to assign it.
        /// </summary>
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToNextPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2013December)]
    public class GoToNextPageAction3
        : PageResponseAction3,
            IGoToNextPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToNextPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014March)]
    public class GoToNextPageAction4
        : PageResponseAction4,
            IGoToNextPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToNextPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014September)]
    public class GoToNextPageAction5
        : PageResponseAction5,
            IGoToNextPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToNextPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014December)]
    public class GoToNextPageAction6
        : PageResponseAction6,
            IGoToNextPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToNextPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2015June)]
    public class GoToNextPageAction7
        : PageResponseAction7,
            IGoToNextPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToNextPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace201511)]
    public class GoToNextPageAction201511
        : PageResponseAction201511,
            IGoToNextPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToNextPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace201603)]
    public class GoToNextPageAction201603
        : PageResponseAction201603,
            IGoToNextPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToNextPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace201606)]
    public class GoToNextPageAction201606
        : PageResponseAction201606,
            IGoToNextPageAction
    {
        /// <summary>
        /// This version switches the enum to ActionType3 because PageResponseAction201606 declares
        /// that type for the property being overridden.
        /// </summary>
        public override ActionType3 ActionType
        {
            get
            {
                return ActionType3.GoToNextPage;
            }
        }
    }
}
