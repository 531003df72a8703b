/*
 * Data contracts for the go-to-previous-page action, one class for each XML namespace version from
 * 2013March to 201606. Each class derives from the page-response base of the same version and
 * implements IGoToPreviousPageAction. Each adds nothing except an ActionType override fixed at
 * GoToPreviousPage. The 2013March class serializes that value as the old ActionType enum and
 * swallows assignments in an empty setter. Later classes return ActionType2 with no setter, and
 * the 201606 class returns ActionType3.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    #region Using directives

    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

    #endregion

    /// <summary>
    /// The 2013March namespace constant selects this class for messages of that contract version,
    /// and each later class below uses its own constant.
    /// </summary>
    [DataContract(Namespace = Constants.XmlNamespace2013March)]
    public class GoToPreviousPageAction
      : PageResponseAction,
        IGoToPreviousPageAction
    {
        // Old versions use enum for JSON deserializing
        [DataMember]
        public override PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType ActionType
        {
            get
            {
                // The getter always returns GoToPreviousPage, whatever the serializer assigned
                // through the setter.
                return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.GoToPreviousPage;
            }
            // An empty setter satisfies the serializer's need for a writable DataMember without
            // letting deserialized input change the action type.
            set { }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2013September)]
    public class GoToPreviousPageAction2
        : PageResponseAction2,
            IGoToPreviousPageAction
    {
        /// <summary>
        /// This override is not marked DataMember, which is why a getter without a setter is enough
        /// from this version on.
        /// </summary>
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToPreviousPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2013December)]
    public class GoToPreviousPageAction3
        : PageResponseAction3,
            IGoToPreviousPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToPreviousPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014March)]
    public class GoToPreviousPageAction4
        : PageResponseAction4,
            IGoToPreviousPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToPreviousPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014September)]
    public class GoToPreviousPageAction5
        : PageResponseAction5,
            IGoToPreviousPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToPreviousPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014December)]
    public class GoToPreviousPageAction6
        : PageResponseAction6,
            IGoToPreviousPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToPreviousPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace2015June)]
    public class GoToPreviousPageAction7
        : PageResponseAction7,
            IGoToPreviousPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToPreviousPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace201511)]
    public class GoToPreviousPageAction201511
        : PageResponseAction201511,
            IGoToPreviousPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToPreviousPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace201603)]
    public class GoToPreviousPageAction201603
        : PageResponseAction201603,
            IGoToPreviousPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToPreviousPage;
            }
        }
    }

    [DataContract(Namespace = Constants.XmlNamespace201606)]
    public class GoToPreviousPageAction201606
        : PageResponseAction201606,
            IGoToPreviousPageAction
    {
        /// <summary>
        /// The change to ActionType3 follows the base class: an override must return the same type
        /// as the property declared in PageResponseAction201606.
        /// </summary>
        public override ActionType3 ActionType
        {
            get
            {
                return ActionType3.GoToPreviousPage;
            }
        }
    }
}
