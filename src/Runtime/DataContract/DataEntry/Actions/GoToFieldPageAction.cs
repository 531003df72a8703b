/*
 * Data contracts for a page-response action that names a target field, with one class per XML
 * namespace version from 2014March through 201606. Each class derives from the page-response base
 * of its own version and implements the shared IGoToFieldPageAction interface, so code written
 * against the interface accepts any version. Every class reports a fixed GoToFieldPage through a
 * getter-only ActionType override and adds a serialized FieldName string. The classes hold no
 * other state and need no particular order of calls.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    #region Using directives

    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

    #endregion

    [DataContract(Namespace = Constants.XmlNamespace2014March)]
    public class GoToFieldPageAction4
        : PageResponseAction4,
            IGoToFieldPageAction
    {
        /// <summary>
        /// The getter has no setter and no DataMember attribute of its own, so the class fixes the
        /// value instead of reading it from the message. It must return ActionType2 because that is
        /// the property type PageResponseAction4 declares for the override.
        /// </summary>
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFieldPage;
            }
        }

        /// <summary>
        /// FieldName is passed through as received: nothing here rejects a null, empty or unmatched
        /// name.
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014September)]
    public class GoToFieldPageAction5
        : PageResponseAction5,
            IGoToFieldPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFieldPage;
            }
        }

        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = Constants.XmlNamespace2014December)]
    public class GoToFieldPageAction6
        : PageResponseAction6,
            IGoToFieldPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFieldPage;
            }
        }

        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = Constants.XmlNamespace2015June)]
    public class GoToFieldPageAction7
        : PageResponseAction7,
            IGoToFieldPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFieldPage;
            }
        }

        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = Constants.XmlNamespace201511)]
    public class GoToFieldPageAction201511
        : PageResponseAction201511,
            IGoToFieldPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFieldPage;
            }
        }

        /// <summary>
        /// This member is repeated in each version rather than inherited, because each class has a
        /// different base and shares only the interface.
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = Constants.XmlNamespace201603)]
    public class GoToFieldPageAction201603
        : PageResponseAction201603,
            IGoToFieldPageAction
    {
        public override ActionType2 ActionType
        {
            get
            {
                return ActionType2.GoToFieldPage;
            }
        }

        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = Constants.XmlNamespace201606)]
    public class GoToFieldPageAction201606
        : PageResponseAction201606,
            IGoToFieldPageAction
    {
        /// <summary>
        /// This version returns ActionType3 instead of ActionType2, because the override has to
        /// match the property type that PageResponseAction201606 declares.
        /// </summary>
        public override ActionType3 ActionType
        {
            get
            {
                return ActionType3.GoToFieldPage;
            }
        }

        [DataMember]
        public string FieldName { get; set; }
    }
}
