/*
 * Data contracts for the start-page request, in three versions that share the IGoToStartPageAction
 * members: key values, start field data with an assign mode, a layout set name, a feature
 * dictionary, a parallel name and a culture ID. The 2013March class derives from BaseAction and
 * fixes its ActionType. The two later classes have no base class and instead carry an
 * InterviewState and a LockID exposed through IHasLockID. The 201511 class also adds
 * InterviewerName through IHasInterviewerName. Every member is a plain auto-property, so nothing
 * here checks values or fills in defaults.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    #region Using directives

    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;

    #endregion

    [DataContract(Namespace = Constants.XmlNamespace2013March)]
    public class GoToStartPageAction : BaseAction, IGoToStartPageAction
    {
        // Old versions use enum for JSON deserializing
        [DataMember]
        public override PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType ActionType
        {
            get
            {
                return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.GoToStartPage;
            }
            // The empty setter lets the serializer assign this DataMember, while the getter keeps
            // returning GoToStartPage.
            set { }
        }

        /// <summary>
        /// KeyValues and StartFields are typed as IEnumerable. When a member is absent from the
        /// message the serializer leaves it null, so receivers should check for null before
        /// iterating.
        /// </summary>
        [DataMember]
        public IEnumerable<string> KeyValues { get; set; }

        [DataMember]
        public IEnumerable<UntypedFieldData> StartFields { get; set; }

        [DataMember]
        public FieldsAssignMode AssignMode { get; set; }

        [DataMember]
        public string DesiredLayoutSetName { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        [DataMember]
        public string StartParallelName { get; set; }

        [DataMember]
        public string CultureID { get; set; }
    }

    /// <summary>
    /// This version has no base class, so it has no ActionType override; the start request is
    /// identified by its type and interfaces alone.
    /// </summary>
    [DataContract(Namespace = Constants.XmlNamespace2014September)]
    public class GoToStartPageAction2 : IGoToStartPageAction, IHasLockID
    {
        /// <summary>
        /// In this version the request carries the interview State with it, a member the 2013March
        /// class lacks.
        /// </summary>
        [DataMember]
        public InterviewState State { get; set; }

        [DataMember]
        public IEnumerable<string> KeyValues { get; set; }

        [DataMember]
        public IEnumerable<UntypedFieldData> StartFields { get; set; }

        [DataMember]
        public FieldsAssignMode AssignMode { get; set; }

        [DataMember]
        public string DesiredLayoutSetName { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        [DataMember]
        public string StartParallelName { get; set; }

        [DataMember]
        public string CultureID { get; set; }

        [DataMember]
        public string LockID { get; set; }
    }

    [DataContract(Namespace = Constants.XmlNamespace201511)]
    public class GoToStartPageAction3 : IGoToStartPageAction, IHasLockID, IHasInterviewerName
    {
        [DataMember]
        public InterviewState State { get; set; }

        [DataMember]
        public IEnumerable<string> KeyValues { get; set; }

        [DataMember]
        public IEnumerable<UntypedFieldData> StartFields { get; set; }

        [DataMember]
        public FieldsAssignMode AssignMode { get; set; }

        [DataMember]
        public string DesiredLayoutSetName { get; set; }

        [DataMember]
        public Dictionary<string, string> Features { get; set; }

        [DataMember]
        public string StartParallelName { get; set; }

        [DataMember]
        public string CultureID { get; set; }

        [DataMember]
        public string LockID { get; set; }

        [DataMember]
        public string InterviewerName { get; set; }
    }
}
