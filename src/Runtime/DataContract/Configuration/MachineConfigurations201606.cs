/*
 * Pairs a MachineName with InstrumentConfiguration201606 records and exposes them through the same
 * interface as the 201603 version.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2016/06", Name = "MachineConfigurations")]
    public class MachineConfigurations201606 : IMachineConfigurations201603
    {
        [DataMember]
        public string MachineName { get; set; }
        [DataMember]
        public InstrumentConfiguration201606[] Configurations { get; set; }

        /// <summary>
        /// Array covariance returns the InstrumentConfiguration201606 array uncopied; storing a
        /// different IInstrumentConfiguration201603 implementation into it throws
        /// ArrayTypeMismatchException.
        /// </summary>
        public IInstrumentConfiguration201603[] GetConfigurations()
        {
            return Configurations;
        }
    }
}
