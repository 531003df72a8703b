/*
 * Defines the abstract bases for actions that return no page, one per generation, and the concrete
 * abort, assign-field, close-session and delete-data actions. The original base inherits State and
 * a serialized ActionType from BaseAction. The second-generation and 201606 bases stand alone and
 * declare only State, and their concrete classes here derive from VoidResponseLockAction types.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    /// <summary>
    /// Lets a message carrying any of these types be read where VoidResponseAction is declared.
    /// </summary>
    [KnownType(typeof(SaveDataAction))]
    [KnownType(typeof(AbortAction))]
    [KnownType(typeof(AssignFieldAction))]
    [KnownType(typeof(CloseSessionAction))]
    [KnownType(typeof(DeleteDataAction))]
    [KnownType(typeof(DeleteInstrumentSessionsAction))]
    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/03")]
    public abstract class VoidResponseAction : BaseAction, IVoidResponseAction, IBaseAction
    {
    }

    // Added to allow nextgeneration forwardonly data entry.
    [KnownType(typeof(SaveDataAction2))]
    [KnownType(typeof(DeleteDataAction2))]
    [KnownType(typeof(LoadDataAction2))]
    [KnownType(typeof(CloseSessionAction2))]
    [KnownType(typeof(DeleteInstrumentSessionsAction2))]
    [DataContract(Namespace = "http://www.survey.example/dataentry/2014/09")]
    public abstract class VoidResponseAction2 : IVoidResponseAction, IBaseAction
    {
        /// <summary>
        /// This base does not derive from BaseAction, so it declares State itself and has no
        /// ActionType member.
        /// </summary>
        [DataMember]
        public Common.State.InterviewState State { get; set; }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [KnownType(typeof(SaveDataAction201606))]
    [KnownType(typeof(DeleteDataAction201606))]
    [KnownType(typeof(LoadDataAction201606))]
    [KnownType(typeof(CloseSessionAction201606))]
    [KnownType(typeof(DeleteInstrumentSessionsAction201606))]
    [KnownType(typeof(SetDialedNumberAction201606))]
    [KnownType(typeof(DialNumberAction201606))]
    [DataContract(Namespace = "http://www.survey.example/dataentry/2016/06")]
    public abstract class VoidResponseAction201606 : IVoidResponseAction, IBaseAction
    {
        /// <summary>
        /// Adds SetDialedNumberAction201606 and DialNumberAction201606 to the second-generation
        /// set; DialNumberAction201606 is also a known type of PageResponseAction201606.
        /// </summary>
        [DataMember]
        public Common.State.InterviewState State { get; set; }
    }

    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/03")]
    public class AbortAction : VoidResponseAction
    {
        [DataMember]
        public override ActionType ActionType
        {
            // The constant getter and empty setter write ActionType as Abort and ignore any
            // incoming value.
            get { return ActionType.Abort; }
            set { }
        }
    }

    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/03")]
    public class AssignFieldAction : VoidResponseAction
    {
        [DataMember]
        public override ActionType ActionType
        {
            get { return ActionType.AssignField; }
            set { }
        }

        /// <summary>
        /// The target field name and its value are both carried only as strings.
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string ValueAsString { get; set; }
    }

    /// <summary>
    /// Adds nothing beyond the inherited State and its fixed CloseSession kind.
    /// </summary>
    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/03")]
    public class CloseSessionAction : VoidResponseAction, ICloseSessionAction, IBaseAction
    {
        [DataMember]
        public override ActionType ActionType
        {
            get { return ActionType.CloseSession; }
            set { }
        }
    }
    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2014/09")]
    public class CloseSessionAction2 : VoidResponseLockAction, ICloseSessionAction, IBaseAction
    {
    }
    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2016/06")]
    public class CloseSessionAction201606 : VoidResponseLockAction201606, ICloseSessionAction, IBaseAction
    {
    }
    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/03")]
    public class DeleteDataAction : VoidResponseAction, IDeleteDataAction, IBaseAction
    {
        [DataMember]
        public override ActionType ActionType
        {
            get { return ActionType.DeleteData; }
            set { }
        }

        /// <summary>
        /// A DataKey object serialized as a member; if it is missing from a message it deserializes
        /// as null.
        /// </summary>
        [DataMember]
        public Common.DataKey.DataKey DataKey { get; set; }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2014/09")]
    public class DeleteDataAction2 : VoidResponseLockAction, IDeleteDataAction, IBaseAction
    {
        /// <summary>
        /// The same DataKey member is redeclared here because this class derives from
        /// VoidResponseLockAction rather than VoidResponseAction.
        /// </summary>
        [DataMember]
        public Common.DataKey.DataKey DataKey { get; set; }
    }
    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2016/06")]
    public class DeleteDataAction201606 : VoidResponseLockAction201606, IDeleteDataAction, IBaseAction
    {
        /// <summary>
        /// The 201606 copy keeps the same member under its own namespace.
        /// </summary>
        [DataMember]
        public Common.DataKey.DataKey DataKey { get; set; }
    }
}
