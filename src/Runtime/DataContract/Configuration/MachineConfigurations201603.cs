/*
 * Pairs a MachineName with an array of InstrumentConfiguration201603 records. GetConfigurations
 * returns that same array typed through the interface, so null stays null and changes to the
 * elements show in this object.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2016/03", Name = "MachineConfigurations")]
    public class MachineConfigurations201603 : IMachineConfigurations201603
    {
        [DataMember]
        public string MachineName { get; set; }
        [DataMember]
        public InstrumentConfiguration201603[] Configurations { get; set; }

        public IInstrumentConfiguration201603[] GetConfigurations()
        {
            return Configurations;
        }
    }
}
