/*
 * Drives the app end to end through the launcher's text commands, after deploying the sample
 * survey into a local park in a fresh temporary data folder. Each test starts the launcher, sends
 * commands such as tap, longtap, type, back, open and show, and asserts on the text written to a
 * captured writer. Dispose stops the launcher, removes the survey and restores the static
 * settings, so the next test begins from the same state.
 */
using System;
using System.IO;
using System.Linq;
using Android.Content;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
using PritaNor.Blaise.Administer.Notify.BusinessLogic;
using PritaNor.Blaise.AppLauncher;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Shared.App;
using Xunit;
using SurveyInfo = PritaNor.Blaise.Shared.App.SurveyInfo;
using IDataField = PritaNor.Blaise.Data.DataStructure.IDataField;

namespace PritaNor.Blaise.Tests.Runtime.DepAndroid2
{
    /// <summary>
    /// The app as a person uses it: the sample survey deployed on this machine, the app started by the
    /// launcher, and the launcher's taps, typing and screens.
    /// </summary>
    public class Part098_AppTests : IDisposable
    {
        /// <summary>
        /// Receives everything the launcher prints during a test. Dispose points the launcher back
        /// at the console.
        /// </summary>
        private readonly StringWriter _screen = new StringWriter();
        private readonly SurveyInfo _survey;
        // The app points these at its deploy folder's settings; other tests read them from their own settings.
        private readonly string _configurationFile = ConfigurationLogic.ConfigurationDataFileName;
        /// <summary>
        /// Field initializers run before the constructor body, so both paths are captured before
        /// the deploy changes them. Dispose puts back these captured values.
        /// </summary>
        private readonly string _parkFile = ServerParkDefinitionLogic.DatabaseFile;

        public Part098_AppTests()
        {
            // xUnit creates a new instance for each test, so each test gets its own random data
            // folder under the temp path and deploys into it.
            ContextWrapper.DataDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            _survey = DeploySample();
            Launcher.Out = _screen;
        }

        public void Dispose()
        {
            // The launcher is stopped before the survey is removed. Then the output writer and the
            // two static file paths captured at construction are restored.
            Launcher.Stop();
            Launcher.Out = Console.Out;
            AdminLogic.Instance.RemoveLocalSurvey(_survey);
            ConfigurationLogic.ConfigurationDataFileName = _configurationFile;
            ServerParkDefinitionLogic.DatabaseFile = _parkFile;
        }

        /// <summary>The sample survey in a park on this machine, as the server park stand-in deploys it.</summary>
        private static SurveyInfo DeploySample()
        {
            var parks = new ServerParkDefinitionLogic();
            // Every allowed role except the web role is defined, and those roles decide the
            // servers the park gets below.
            parks.UpdateDefinedRoles(ServerParkRoles.AllowedRoles.Where(role => role != ServerParkRoles.WebRole).ToArray());
            parks.CreateServerParkDefinition(new ServerParkDefinition201603
            {
                Name = "LocalDevelopment",
                Location = Path.GetFullPath(new NotifyLogic().GetRootFolder("LocalDevelopment")),
                RunMode = RunMode.ThickClient,
                LoadBalancer = "http://localhost:8033",
                MasterAddress = string.Empty,
                Servers = parks.ReadDefinedRoles().Cast<RoleInfo2>().GroupBy(role => role.Port + role.Binding)
                    .Select(group => new ServerDefinition3 { Name = "localhost", IPAddressV4 = string.Empty, IPAddressV6 = string.Empty, Port = group.First().Port, Binding = group.First().Binding, Roles = group.Select(role => role.Name).ToArray() })
                    .ToArray()
            });
            // The server manager is given only this park, and its database is updated before the
            // survey is installed.
            AdminLogic.ServerManager.ServerParks = new[] { parks.ReadServerParkDefinition("LocalDevelopment") };
            AdminLogic.ServerManager.UpdateDB(true);
            // The shipped sample package is copied to the temp folder under a new Guid name. The
            // install therefore works on the copy, and the file beside the test binaries stays as
            // it is.
            string package = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bpkg");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples", "Sample.bpkg"), package);
            var survey = new SurveyInfo(SurveyState.InstalledOnClient);
            AdminLogic.Instance.InstallSurvey(survey, package);
            return survey;
        }

        /// <summary>Delivers the commands; what the launcher printed for them.</summary>
        private string Do(params string[] commands)
        {
            // Clearing the buffer first makes the return value only this call's output, so an
            // assertion cannot match text printed by earlier commands.
            _screen.GetStringBuilder().Clear();
            foreach (string command in commands)
            {
                Launcher.Run(command);
            }
            return _screen.ToString();
        }

        private string Start()
        {
            _screen.GetStringBuilder().Clear();
            Assert.True(Launcher.Start());
            return _screen.ToString();
        }

        /// <summary>
        /// Writes one case straight into the survey's data file without going through the app.
        /// Callers pass the name wrapped in single quotes, and the grid later shows it without
        /// them.
        /// </summary>
        private void StoreCase(string name, string age)
        {
            var accessor = new RecordAccessor { DataFileName = AdminLogic.Instance.GetDataFileName(_survey) };
            var record = accessor.Connection.GetDataRecord();
            ((IDataField)record.GetField("Name")).Value.Assign(name);
            ((IDataField)record.GetField("Age")).Value.Assign(age);
            // The record is packed into compressed form in memory and handed to the accessor
            // marked Clean, keyed by the fields of the record's first key.
            var data = new MemoryStream();
            record.WriteCompressedData(data);
            accessor.WriteCompressedData(data.ToArray(), ValidationStatus.Clean, record.Keys.First().Fields, null);
        }

        [Fact]
        public void Start_ListsTheDeployedSurvey()
        {
            Assert.Contains("item: Sample / Installed on", Start());
        }

        // The route of the sample: Name (its key), Age (0..120, the check 15 or older), Employed, and Occupation when employed; then the end page.
        [Fact]
        public void LongTapOnTheSurvey_RunsTheInterviewPageByPageAndReturnsToTheList()
        {
            Start();

            // The interview opens on Name. Each later batch types an answer, taps Next and shows
            // the page it landed on.
            Assert.Contains("What is your name?", Do("longtap Sample", "show"));
            Assert.Contains("How old are you?", Do("type Ann", "tap Next", "show"));
            // 200 is outside 0..120, so the range message appears and the page stays on Age. 12 is
            // in range but fails the age check, whose text is printed under the question.
            string outOfRange = Do("type 200", "tap Next", "show");
            Assert.Contains("Enter a numeric value between 0 and 120", outOfRange);
            Assert.Contains("How old are you?", outOfRange);
            Assert.Contains("How old are you?\n  Respondents must be 15 years or older.", Do("type 12", "tap Next", "show").Replace("\r", ""));
            // With a valid age of 33 the route reaches Employed, whose options print as "( ) Yes".
            // Tapping Yes adds the Occupation page before the end page.
            Assert.Contains("( ) Yes", Do("type 33", "tap Next", "show"));
            Assert.Contains("What is your occupation?", Do("tap Yes", "tap Next", "show"));
            Assert.Contains("The interview is complete", Do("type Baker", "tap Next", "show"));

            // Back from the end page returns to MainActivity, and exactly one case is then stored.
            Assert.Contains("activity: MainActivity", Do("back", "show"));
            Assert.Equal(1, AdminLogic.GetLocalDataCount(_survey));
        }

        // Back from an interview restarts the list, which lets the finished interview go, so a second one starts.
        [Fact]
        public void TwoInterviewsInOneSession_AreBothStored()
        {
            Start();
            // Tapping No skips Occupation, so each interview here runs Name, Age, Employed and the
            // end page. Back returns to the list before the second long tap.
            Do("longtap Sample", "type Ann", "tap Next", "type 33", "tap Next", "tap No", "tap Next", "back");

            Assert.Contains("What is your name?", Do("longtap Sample", "show"));
            Do("type Bob", "tap Next", "type 34", "tap Next", "tap No", "tap Next", "back");
            Assert.Equal(2, AdminLogic.GetLocalDataCount(_survey));
        }

        [Fact]
        public void Browse_ShowsTheStoredCaseInTheGrid_EditShowsItsAnswers_DeleteEmptiesTheGrid()
        {
            // StoreCase sets only Name and Age, so the row shows Employed and Occupation empty.
            StoreCase("'Ann'", "33");
            Start();

            string browser = Do("tap Sample", "tap Browse instrument", "show");

            Assert.Contains("grid: Name | Age | Employed | Occupation", browser);
            Assert.Contains("row: Ann | 33 |  | ", browser);
            Assert.Contains("How old are you?\n  [33]", Do("tap Ann", "tap Edit", "show").Replace("\r", ""));
            // Back leaves the edit page for the grid. The delete then needs the Yes confirmation,
            // after which neither a row nor a stored case remains.
            Assert.DoesNotContain("row: ", Do("back", "tap Ann", "tap Delete", "tap Yes", "show"));
            Assert.Equal(0, AdminLogic.GetLocalDataCount(_survey));
        }

        // After a delete the grid and its table must still match, so the next row tapped is the one acted on.
        [Fact]
        public void Browse_DeleteOneCaseThenAnother_DeletesBoth()
        {
            StoreCase("'Ann'", "33");
            StoreCase("'Bob'", "44");
            Start();
            Do("tap Sample", "tap Browse instrument", "tap Ann", "tap Delete", "tap Yes");

            // The second delete must act on the row tapped, leaving the grid empty and no case in
            // the data file.
            Assert.DoesNotContain("row: ", Do("tap Bob", "tap Delete", "tap Yes", "show"));
            Assert.Equal(0, AdminLogic.GetLocalDataCount(_survey));
        }

        // Back from the interview restarts the browser, which loads its grid again.
        [Fact]
        public void Browse_AfterEdit_TheGridShowsTheNewAnswer()
        {
            StoreCase("'Ann'", "33");
            Start();
            // The edit changes Age from 33 to 44 and answers No. The refreshed row then shows 44,
            // and 2 for Employed, which is how the grid prints the No answer.
            Do("tap Sample", "tap Browse instrument", "tap Ann", "tap Edit", "type 44", "tap Next", "tap No", "tap Next");

            Assert.Contains("row: Ann | 44 | 2 | ", Do("back", "show"));
        }

        [Fact]
        public void SurveyDetails_ShowsTheSurveyAndItsRecordCount()
        {
            StoreCase("'Ann'", "33");
            Start();

            string details = Do("tap Sample", "tap Survey details", "show");

            Assert.Contains("activity: SurveyDetails", details);
            Assert.Contains(_survey.Id, details);
            // Carriage returns are removed so that the expected line break matches whatever line
            // ending the output uses.
            Assert.Contains("Record count\n  1", details.Replace("\r", ""));
        }

        [Fact]
        public void DeleteSurveyData_LeavesNoCase()
        {
            StoreCase("'Ann'", "33");
            Start();

            // The second tap confirms the delete, and no case may remain afterwards.
            Do("tap Sample", "tap Delete survey data", "tap Delete");

            Assert.Equal(0, AdminLogic.GetLocalDataCount(_survey));
        }

        [Fact]
        public void RemoveSurvey_EmptiesTheList()
        {
            Start();

            string list = Do("tap Sample", "tap Remove survey", "tap Remove", "show");

            Assert.DoesNotContain("item: Sample", list);
        }

        [Fact]
        public void Settings_AChangedValueIsKeptAfterTheAppRestarts()
        {
            Start();
            // The launcher is stopped and started again, so the 25 shown afterwards must come from
            // the saved settings.
            Do("tap Settings", "tap Connection timeout (seconds)", "type 25", "tap OK");
            Launcher.Stop();
            Start();

            Assert.Contains("item: Connection timeout (seconds) / 25", Do("tap Settings", "show"));
        }

        [Fact]
        public void StartSurveyIntent_StartsTheSurveyWithItsParameters_AnUnknownSurveyGetsTheAppsError()
        {
            Start();
            const string parameters = "&ServerPark=LocalDevelopment&RunMode=ThickClient&Language=ENG&LayoutSet=Interviewing";

            // A random id with an unknown name must open ErrorActivity with the configuration
            // message. OK is then tapped before the sample is opened by its real name and id,
            // which must reach the first question.
            string unknown = Do("open com.blaise.dataentry://StartSurvey?InstrumentName=Nope&InstrumentId=" + Guid.NewGuid() + parameters, "show");
            Assert.Contains("activity: ErrorActivity", unknown);
            Assert.Contains("No configuration found for Nope", unknown);

            Assert.Contains("What is your name?", Do("tap OK", "open com.blaise.dataentry://StartSurvey?InstrumentName=Sample&InstrumentId=" + _survey.Id + parameters, "show"));
        }

        // A local run without an instrument name keeps the park's own server manager database and starts the survey.
        [Theory]
        [InlineData("")]
        [InlineData("&InstrumentName=")]
        public void StartSurveyIntent_ALocalRunWithoutInstrumentName_StartsTheSurvey(string name)
        {
            Start();

            // Both cases run in LocalRuntime mode with only the survey id, the name parameter
            // being either missing or present and empty.
            Assert.Contains("What is your name?", Do("open com.blaise.dataentry://StartSurvey?InstrumentId=" + _survey.Id + name + "&ServerPark=LocalDevelopment&RunMode=LocalRuntime&Language=ENG&LayoutSet=Interviewing", "show"));
        }

        [Fact]
        public void DataFileRemovedInAnInterview_OpensTheErrorActivityWithItsMessage()
        {
            Start();
            Do("longtap Sample", "type Ann", "tap Next");
            // After the first page, the file with the data file's name and a .bdbx extension is
            // deleted. The write at the end of the interview then fails, and the app must show
            // ErrorActivity with errWriteRecord.
            File.Delete(Path.ChangeExtension(AdminLogic.Instance.GetDataFileName(_survey), ".bdbx"));

            string error = Do("type 33", "tap Next", "tap No", "tap Next", "show");

            Assert.Contains("activity: ErrorActivity", error);
            Assert.Contains("errWriteRecord", error);
        }
    }
}
