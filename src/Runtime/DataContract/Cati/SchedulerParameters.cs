/*
 * Read-side data contract for one scheduler parameter set, combining the members that
 * SetDefaultSoftSchedulerParameters and SetMediumHardSchedulerParameters split between them. Here
 * the members are non-nullable, so absent members read as 0 or false.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class SchedulerParameters
    {
        [DataMember] public string Name { get; set; }

        [DataMember] public int GroupDeactivationDelay { get; set; }

        [DataMember] public int InterviewerDeactivationDelay { get; set; }

        [DataMember] public int MaxNumberOfBusyDials { get; set; }

        [DataMember] public int MaxNumberOfDials { get; set; }

        [DataMember] public int MinimumTimeBetweenNoAnswer { get; set; }

        /// <summary>
        /// An array, so it travels as a list of minute values and is null when the sender omits it.
        /// </summary>
        [DataMember] public int[] MinutesBetweenBusyDials { get; set; }

        [DataMember] public bool NoSameDayAnsweringsMachineCalls { get; set; }

        [DataMember] public bool OnlyExpireOnDeactivationDelays { get; set; }
    }
}
