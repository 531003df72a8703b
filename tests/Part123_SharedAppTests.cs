using System;
using System.IO;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Shared.App;
using Xunit;
using SurveyInfo = PritaNor.Blaise.Shared.App.SurveyInfo;

namespace PritaNor.Blaise.Tests.Shared.App
{
    public class Part123_SharedAppTests
    {
        [Fact]
        public void RemoteConfig2_TheSettingsAnInstalledSurveyKeepsReadBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config2");
            try
            {
                RemoteConfigFactory.SaveToFile2(new RemoteConfig2 { Binding = "http", RemoteHost = "localhost", ServerPark = "LocalDevelopment", Port = 8031 }, file);

                RemoteConfig2 read = RemoteConfigFactory.LoadFromFile2(file);

                Assert.Equal(new object[] { "http", "localhost", "LocalDevelopment", 8031 }, new object[] { read.Binding, read.RemoteHost, read.ServerPark, read.Port });
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Theory]
        [InlineData(SurveyState.InstalledOnClient, RunMode.ThickClient, true, 0,
            AvailableSurveyActions.ShowDetails | AvailableSurveyActions.Start | AvailableSurveyActions.Install | AvailableSurveyActions.Remove
            | AvailableSurveyActions.UploadData | AvailableSurveyActions.DeleteData | AvailableSurveyActions.DownloadCases | AvailableSurveyActions.BrowseData)]
        [InlineData(SurveyState.InstalledOnClient, RunMode.ThickClient, false, 0,
            AvailableSurveyActions.ShowDetails | AvailableSurveyActions.Remove | AvailableSurveyActions.UploadData | AvailableSurveyActions.DeleteData
            | AvailableSurveyActions.DownloadCases | AvailableSurveyActions.BrowseData)]
        [InlineData(SurveyState.InstalledOnClient, RunMode.ThickClient, false, 1,
            AvailableSurveyActions.ShowDetails | AvailableSurveyActions.Install | AvailableSurveyActions.Remove | AvailableSurveyActions.UploadData
            | AvailableSurveyActions.DeleteData | AvailableSurveyActions.DownloadCases | AvailableSurveyActions.BrowseData)]
        [InlineData(SurveyState.InstalledOnServer, RunMode.ThinClient, false, 0, AvailableSurveyActions.ShowDetails | AvailableSurveyActions.Start)]
        [InlineData(SurveyState.InstalledOnServer, RunMode.Disconnected, true, 0, AvailableSurveyActions.ShowDetails | AvailableSurveyActions.Install)]
        public void GetAvailableSurveyActions_OffersWhatTheInstallStateAndWifiAllow(SurveyState state, RunMode runMode, bool hasWifi, int serverNewerDays, AvailableSurveyActions expected)
        {
            var survey = new SurveyInfo(state) { RunMode = runMode, InstallDate = new DateTime(2020, 1, 1) };
            survey.ServerInstallDate = survey.InstallDate.AddDays(serverNewerDays);

            Assert.Equal(expected, survey.GetAvailableSurveyActions(null, hasWifi));
        }

        [Fact]
        public void GetRecordData_WritesTheRecordAsXml()
        {
            var record = PritaNor.Blaise.Runtime.Routing.DataFactory.CreateRecord(PritaNor.Blaise.Tests.Runtime.Part105_RoutingTests.CreateSurvey());
            ((PritaNor.Blaise.Data.DataStructure.IDataField)record.GetField("City")).Value.Assign("Oslo");

            string xml = DataRecordLogic.GetRecordData(record);

            Assert.Contains("Oslo", xml);
            Assert.Equal(string.Empty, DataRecordLogic.GetRecordData(null));
        }

        [Fact]
        public void GetIndividualKeyValues_SplitsACompositeKeyOutsideQuotes()
        {
            Assert.Equal(new[] { "12", "'a,b'", "x" }, PritaNor.Blaise.Shared.App.Util.GetIndividualKeyValues("12, 'a,b', x"));
        }
    }
}
