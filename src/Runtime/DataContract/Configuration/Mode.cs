/*
 * Names one mode and carries its own data checksum; InstrumentConfiguration3,
 * InstrumentConfiguration201603 and InstrumentConfiguration201606 each hold an array of these.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2015/11")]
    public class Mode
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DataChecksum { get; set; }
    }
}
