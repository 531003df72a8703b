/*
 * Defines the go-to-end and go-to-field page actions for every contract generation. Each class
 * fixes its action kind as a constant, and the field actions add a target field name. The
 * original-generation classes serialize ActionType through BaseAction, while the later ones return
 * it as a computed constant with no DataMember on the override.
 */
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/03")]
    public class GoToEndPageAction : PageResponseAction, IGoToEndPageAction
    {
        /// <summary>
        /// DataContractSerializer needs a setter on a DataMember property and otherwise throws
        /// InvalidDataContractException. The empty setter discards the incoming value, so
        /// ActionType stays GoToEnd.
        /// </summary>
        [DataMember]
        public override ActionType ActionType
        {
            get { return ActionType.GoToEnd; }
            set { }
        }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/09")]
    public class GoToEndPageAction2 : PageResponseAction2, IGoToEndPageAction
    {
        /// <summary>
        /// This override has no DataMember attribute; its value is a constant taken from the class
        /// rather than from the message.
        /// </summary>
        public override ActionType2 ActionType
        {
            get { return ActionType2.GoToEnd; }
        }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/12")]
    public class GoToEndPageAction3 : PageResponseAction3, IGoToEndPageAction
    {
        public override ActionType2 ActionType
        {
            get { return ActionType2.GoToEnd; }
        }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2014/03")]
    public class GoToEndPageAction4 : PageResponseAction4, IGoToEndPageAction
    {
        public override ActionType2 ActionType
        {
            get { return ActionType2.GoToEnd; }
        }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2014/09")]
    public class GoToEndPageAction5 : PageResponseAction5, IGoToEndPageAction
    {
        public override ActionType2 ActionType
        {
            get { return ActionType2.GoToEnd; }
        }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2014/12")]
    public class GoToEndPageAction6 : PageResponseAction6, IGoToEndPageAction
    {
        /// <summary>
        /// The generation-6 base declares ActionType without DataMember, so this value is never
        /// written and comes only from the class.
        /// </summary>
        public override ActionType2 ActionType
        {
            get { return ActionType2.GoToEnd; }
        }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2015/06")]
    public class GoToEndPageAction7 : PageResponseAction7, IGoToEndPageAction
    {
        public override ActionType2 ActionType
        {
            get { return ActionType2.GoToEnd; }
        }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2015/11")]
    public class GoToEndPageAction201511 : PageResponseAction201511, IGoToEndPageAction
    {
        public override ActionType2 ActionType
        {
            get { return ActionType2.GoToEnd; }
        }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2016/03")]
    public class GoToEndPageAction201603 : PageResponseAction201603, IGoToEndPageAction
    {
        public override ActionType2 ActionType
        {
            get { return ActionType2.GoToEnd; }
        }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2016/06")]
    public class GoToEndPageAction201606 : PageResponseAction201606, IGoToEndPageAction
    {
        /// <summary>
        /// Generation 201606 switches to ActionType3, so this GoToEnd belongs to a different enum
        /// than in the earlier generations.
        /// </summary>
        public override ActionType3 ActionType
        {
            get { return ActionType3.GoToEnd; }
        }
    }

    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/03")]
    public class GoToFieldPageAction : PageResponseAction, IGoToFieldPageAction
    {
        /// <summary>
        /// Follows the same pattern as GoToEndPageAction: the empty setter keeps the serialized
        /// ActionType fixed at GoToFieldPage.
        /// </summary>
        [DataMember]
        public override ActionType ActionType
        {
            get { return ActionType.GoToFieldPage; }
            set { }
        }

        /// <summary>
        /// Names the target field; if the member is missing from a message it deserializes as null.
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/09")]
    public class GoToFieldPageAction2 : PageResponseAction2, IGoToFieldPageAction
    {
        /// <summary>
        /// As in GoToEndPageAction2, the kind is a constant; the serialized FieldName below is the
        /// only data this class adds.
        /// </summary>
        public override ActionType2 ActionType
        {
            get { return ActionType2.GoToFieldPage; }
        }

        // Migrated for next-generation forwardonly from IGoToFieldPageAction
        [DataMember]
        public string FieldName { get; set; }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/12")]
    public class GoToFieldPageAction3 : PageResponseAction3, IGoToFieldPageAction
    {
        /// <summary>
        /// Generation-3 copy of the field action, identical except for its base and namespace.
        /// </summary>
        public override ActionType2 ActionType
        {
            get { return ActionType2.GoToFieldPage; }
        }

        // Migrated for next-generation forwardonly from IGoToFieldPageAction
        [DataMember]
        public string FieldName { get; set; }
    }
}
