using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    /// <summary>
    /// Saves the interview data in the given format; the reply carries only the result.
    /// </summary>
    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/03")]
    public class SaveDataAction : VoidResponseAction, ISaveDataAction, IBaseAction
    {
        [DataMember]
        public override ActionType ActionType
        {
            get { return ActionType.SaveData; }
            set { }
        }

        [DataMember]
        public InterviewData InterviewData { get; set; }

        [DataMember]
        public DataFormat DataFormat { get; set; }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2014/09")]
    public class SaveDataAction2 : VoidResponseLockAction, ISaveDataAction, IHasKeepLocked, IBaseAction
    {
        [DataMember]
        public InterviewData InterviewData { get; set; }

        [DataMember]
        public DataFormat DataFormat { get; set; }

        /// <summary>
        /// False releases the lock named by LockID once the data is saved.
        /// </summary>
        [DataMember]
        public bool KeepLocked { get; set; }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [DataContract(Namespace = "http://www.survey.example/dataentry/2016/06")]
    public class SaveDataAction201606 : VoidResponseLockAction201606, ISaveDataAction, IHasKeepLocked, IBaseAction
    {
        [DataMember]
        public InterviewData InterviewData { get; set; }

        [DataMember]
        public DataFormat DataFormat { get; set; }

        [DataMember]
        public bool KeepLocked { get; set; }
    }
}
