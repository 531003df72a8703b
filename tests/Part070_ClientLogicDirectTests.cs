/*
 * Runs the client logic classes that call services in process, with no network in between.
 * Classification and resource logic are checked against instruments deployed into a fresh temp
 * folder for each test. The data entry tests install the sample package into a local park and get
 * the data entry logic through the load balancer and park manager. They then run an interview or a
 * print, and remove the survey in finally. Every test reads its result straight after the call,
 * relying on the completed event having fired before the call returns.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Linq;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.ClientLogicDirect;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Shared.App;
using Xunit;
using ClientType = PritaNor.Blaise.Runtime.ClientLogic.ClientType;
using SurveyInfo = PritaNor.Blaise.Shared.App.SurveyInfo;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using PageKind = PritaNor.Blaise.Layout.Shared.PageKind;

namespace PritaNor.Blaise.Tests.Runtime
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test gets its own folder, which Dispose deletes
    /// with its contents.
    /// </summary>
    public class Part070_ClientLogicDirectTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part070_ClientLogicDirectTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        [Fact]
        public void ClassificationLogicAsksTheInProcessServiceAndReportsTheChildItemsWithTheCode()
        {
            byte[] preparedMeta;
            Guid id = Part100_InstrumentDefinitionServiceTests.DeployInstrument(_dir, out preparedMeta);
            var logic = new ClassificationLogicDirect(null, false);
            GetClassificationResponseCompletedEventArgs completed = null;
            logic.ClassificationResponseCompleted += (sender, e) => completed = e;

            // The user-state array holds control and 12; the completed arguments give control as
            // UserState and 12 as Code.
            logic.GetChildItemsAsync(new ClassificationState { InstrumentId = id, InstrumentName = "Survey", LanguageName = "ENG" }, "12", "TOccupation", null, new object[] { "control", "12" });

            Assert.Null(completed.Error);
            Assert.Equal("12", completed.Code);
            Assert.Equal("control", completed.UserState);
            Assert.Equal("Teacher", completed.RuntimeClassificationItems.Single().Header);
        }

        [Fact]
        public void ResourceLogicAsksTheInProcessServiceForTheMediaOfAnInstrument()
        {
            Guid id = Part007_ResourceServiceTests.DeployInstrument(_dir);
            var logic = new ResourceLogicDirect(null, false);
            GetMediaResponseCompletedEventArgs completed = null;
            logic.MediaResponseCompleted += (sender, e) => completed = e;

            // Asks for one image, Logo, in language NLD with an empty resource set name.
            logic.GetMediaAsync(new MediaRequest { InstrumentId = id, LanguageId = "NLD", ResourceSetName = "", MediaItems = new[] { new MediaItem { Id = "Logo", MediumType = MediumType.Image } } }, "state");

            Assert.Null(completed.Error);
            // The medium's data must match these four bytes exactly, compared element by element.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, completed.MediaDictionary["Logo"].Data);
        }

        [Fact]
        public void ResourceLogicHandsOnTheMimeTypeOfEachMedium()
        {
            Guid id = Part007_ResourceServiceTests.DeployInstrument(_dir);
            var logic = new ResourceLogicDirect(null, false);
            GetMediaResponseCompletedEventArgs completed = null;
            logic.MediaResponseCompleted += (sender, e) => completed = e;

            logic.GetMediaAsync(new MediaRequest { InstrumentId = id, LanguageId = "NLD", ResourceSetName = "", MediaItems = new[] { new MediaItem { Id = "Logo", MediumType = MediumType.Image } } }, "state");

            Assert.Equal("image/png", completed.MediaDictionary["Logo"].MimeType);
        }
    

        // The sample survey (samples/Sample.bpkg) installed as the app installs a package, in a park
        // whose server is this machine, so that 070 hands out the in-process data entry service.
        static SurveyInfo InstallSample()
        {
            // The package is first copied to a unique temp file, so the install is given a copy
            // rather than the file under samples.
            string package = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bpkg");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples", "Sample.bpkg"), package);
            // One thick-client park, LocalDevelopment, with a single localhost server in the DATA
            // and RESOURCE roles; UpdateDB(true) is called with this list in place before the
            // install.
            AdminLogic.ServerManager.ServerParks = new IServerParkDefinition[]
            {
                new ServerParkDefinition201603 { Name = "LocalDevelopment", RunMode = RunMode.ThickClient,
                    Servers = new[] { new ServerDefinition3 { Name = "localhost", Port = 8031, Binding = "http", Roles = new[] { "DATA", "RESOURCE" } } } }
            };
            AdminLogic.ServerManager.UpdateDB(true);
            var survey = new SurveyInfo(SurveyState.InstalledOnClient);
            AdminLogic.Instance.InstallSurvey(survey, package);
            return survey;
        }

        // The install points the configuration at the park's settings folder; later tests read their own.
        static void RemoveSample(SurveyInfo survey)
        {
            AdminLogic.Instance.RemoveLocalSurvey(survey);
            ConfigurationLogic.ConfigurationDataFileName = null;
        }

        // The data entry logic of the park as 093's controller gets it: load balancer, park manager.
        static DataEntryLogic CreateDataEntryLogic()
        {
            var loadBalancer = new LoadBalancerLogicDirect(false, ClientType.Android);
            ServerParkLogicManager manager = null;
            // The handler has to run before GetServerParkLogicManagerAsync returns, or manager is
            // still null on the next line.
            loadBalancer.GetServerParkLogicManagerCompleted += (sender, e) => manager = e.ServerParkLogicManager;
            loadBalancer.GetServerParkLogicManagerAsync("LocalDevelopment", null);
            return manager.CreateDataEntryLogic();
        }

        // The texts a page shows: the text of each of its controls as the contract carries it.
        static string[] Texts(IBaseControl page)
        {
            var stream = new MemoryStream();
            // The page is serialized with DataContractSerializer, the stream is rewound, and its
            // XML is searched for non-empty SimpleText elements in document order.
            new DataContractSerializer(page.GetType()).WriteObject(stream, page);
            stream.Position = 0;
            return XElement.Load(stream).Descendants().Where(e => e.Name.LocalName == "SimpleText" && e.Value.Length > 0).Select(e => e.Value).ToArray();
        }

        [Fact]
        public void AnInterviewOnTheSampleSurveyFollowsTheRouteStopsAtErrorsAndStoresTheAnswers()
        {
            SurveyInfo survey = InstallSample();
            try
            {
                DataEntryLogic logic = CreateDataEntryLogic();
                GetDataEntryResponseCompletedEventArgs response = null;
                logic.StartPageCompleted += (sender, e) => response = e;
                logic.PageCompleted += (sender, e) => response = e;
                // next answers one field and clears response, so a stale page cannot pass the
                // asserts. It then sends NextPage with only that field listed and returns the new
                // layout state.
                Func<string, string, LayoutModelState> next = (field, value) =>
                {
                    RenderState state = response.NewState;
                    state.Fields.GetField(field).DataValue.Assign(value);
                    response = null;
                    logic.GetPageResponseAsync(state, new NextPageAction(), new[] { field });
                    Assert.Null(response.Error);
                    return response.NewState.LayoutModelState;
                };

                logic.GetStartResponseAsync(Guid.Parse(survey.Id), null, null, null, null, '=', "Sample", null);

                Assert.Null(response.Error);
                Assert.Contains("What is your name?", Texts(response.Control));
                Assert.Equal("Age", next("Name", "Anna").ActiveFieldName);
                Assert.Contains("How old are you?", Texts(response.Control));
                // 200 fails the range check: Age stays active and carries one RangeCheck error.
                Assert.Equal("Age", next("Age", "200").ActiveFieldName);
                Assert.Equal(ErrorKind.RangeCheck, response.NewState.Fields.GetField("Age").Errors.Cast<Error>().Single().ErrorKind);
                // 10 is within range but under 15, so Age stays active and shows the survey's own
                // error text instead.
                Assert.Equal("Age", next("Age", "10").ActiveFieldName);
                Assert.Contains("Respondents must be 15 years or older.", response.NewState.Fields.GetField("Age").Errors.Cast<Error>().Single().RoleTexts.Values);
                // 30 passes both checks, and the route moves on to Employed.
                Assert.Equal("Employed", next("Age", "30").ActiveFieldName);
                // No paid job: Occupation is off the route, so the interview ends and is stored
                Assert.Equal(PageKind.End, next("Employed", "2").ActivePageKind);

                // read back as the app's browser reads the survey's cases: the data, then each case's record stream
                DataRow row = Assert.Single(AdminLogic.Instance.GetData(survey, null, null, null, true).Rows.Cast<DataRow>());
                // The row's DataStream column holds the compressed record, which is read into a
                // record made from the survey's data file.
                IDataRecord record = new BlaiseConnection(AdminLogic.Instance.GetDataFileName(survey)).GetDataRecord();
                record.ReadCompressedData(new MemoryStream((byte[])row["DataStream"]));
                // Name, Age and Employed are read back as string, decimal and int values;
                // Occupation was never asked and stays empty.
                Assert.Equal("Anna", ((IDataValue<string>)((IDataField)record.GetField("Name")).Value).Value);
                Assert.Equal(30m, ((IDataValue<decimal>)((IDataField)record.GetField("Age")).Value).Value);
                Assert.Equal(2, ((IDataValue<int>)((IDataField)record.GetField("Employed")).Value).Value);
                Assert.Equal(AnswerStatus.Empty, ((IDataField)record.GetField("Occupation")).Value.AnswerStatus);
            }
            finally
            {
                // Runs even when an assert fails, so the park configuration is reset for later
                // tests.
                RemoveSample(survey);
            }
        }

        [Fact]
        public void ThePrintActionWritesAPdfOfTheCurrentPage()
        {
            SurveyInfo survey = InstallSample();
            try
            {
                DataEntryLogic logic = CreateDataEntryLogic();
                GetDataEntryResponseCompletedEventArgs start = null, printed = null;
                logic.StartPageCompleted += (sender, e) => start = e;
                logic.StreamResponseCompleted += (sender, e) => printed = e;
                logic.GetStartResponseAsync(Guid.Parse(survey.Id), null, null, null, null, '=', "Sample", null);
                var print = new PrintAction();
                // Limits the print to the page on screen, so the PDF has one page.
                print.PageRange.SetTypedExplicit(PageRange.CurrentPage);

                // The start state from the first call is printed as it is; no answers are sent.
                logic.GetStreamResponseAsync(start.NewState, print, null, null);

                Assert.Null(printed.Error);
                Assert.Equal("Sample survey.pdf", printed.OutputFileName);
                var pdf = new PdfReader(printed.StreamData);
                Assert.Equal(1, pdf.NumberOfPages);
                // The page content stream is decoded as ASCII so that the question text can be
                // found in it.
                Assert.Contains("What is your name?", Encoding.ASCII.GetString(pdf.GetPageContent(1)));
            }
            finally
            {
                RemoveSample(survey);
            }
        }
}
}
