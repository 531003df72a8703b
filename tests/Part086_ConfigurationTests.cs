/*
 * Round-trips configuration contracts and checks both their content and the qualified name of the
 * written root element.
 */
using PritaNor.Blaise.Runtime.DataContract.Configuration;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part086_ConfigurationTests
    {
        [Fact]
        public void MachineConfigurations201606_CarriesEachSurveyAsThe201603Interface()
        {
            // One machine with one instrument that sets a 2016/06 member, WebDataEntryClient, and
            // a single mode.
            var sent = new MachineConfigurations201606 { MachineName = "localhost", Configurations = new[] { new InstrumentConfiguration201606 { InstrumentName = "Survey", WebDataEntryClient = "Html", Modes = new[] { new Mode { Name = "CATI" } } } } };

            var got = ContractWire.RoundTrip(sent, out var xml);

            Assert.Equal("{http://www.surveyconfig.example/configuration/2016/06}MachineConfigurations", xml.Name.ToString());
            // The configurations are read through the 2016/03 interface, and the cast back to the
            // 2016/06 interface checks that the newer member still arrived.
            IInstrumentConfiguration201603 survey = got.GetConfigurations()[0];
            Assert.Equal("Survey", survey.InstrumentName);
            Assert.Equal("CATI", survey.Modes[0].Name);
            Assert.Equal("Html", ((IInstrumentConfiguration201606)survey).WebDataEntryClient);
        }

        [Fact]
        public void ServerParkInstrumentConfiguration201603_TravelsInThe201603Namespace()
        {
            // The configuration is a dictionary keyed by machine name and is read back by the same
            // key.
            var sent = new ServerParkInstrumentConfiguration201603 { ServerParkName = "Park1", Configuration = new InstrumentConfigurationStringDictionary201603 { ["localhost"] = new InstrumentConfiguration201603 { InstrumentName = "Survey" } } };

            var got = ContractWire.RoundTrip(sent, out var xml);

            // The root element carries the type's full name, including its 201603 suffix, in the
            // 2016/03 namespace.
            Assert.Equal("{http://www.surveyconfig.example/configuration/2016/03}ServerParkInstrumentConfiguration201603", xml.Name.ToString());
            Assert.Equal("Park1", got.ServerParkName);
            Assert.Equal("Survey", got.Configuration["localhost"].InstrumentName);
        }
    }
}
