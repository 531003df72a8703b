/*
 * Tests runtime business logic, much of it through reflection on non-public types and members. The
 * alien function tests compile a WCF calculator client into a temporary folder under the file name
 * AlienProxyHelper gives, then evaluate the function against a hosted or absent endpoint. Further
 * tests cover data type mapping, taking page fields from interview data, converting parsed rich
 * text in the older formats, and gzip round trips of definition serializers. The remaining classes
 * send a record selection to a started server park and check that ProxyManager hands out
 * in-process services for parks on this machine.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.ServiceModel;
using System.Xml.Serialization;
using Microsoft.CSharp;
using PritaNor.Blaise.Alien.Shared;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.InstrumentDefinition.XmlSerializers;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part094_RuntimeTests
    {
        /// <summary>
        /// The contract name and namespace match those set by Add, and the client's Add forwards to
        /// its channel, so the sum comes from the hosted service.
        /// </summary>
        const string ProxySource = @"
using System.ServiceModel;
using System.ServiceModel.Channels;
[ServiceContract(Name = ""Calculator"", Namespace = ""http://alien.test/"")]
public interface ICalculator { [OperationContract] int Add(int a, int b); }
public class CalculatorClient : ClientBase<ICalculator>, ICalculator
{
    public CalculatorClient(Binding binding, EndpointAddress address) : base(binding, address) { }
    public int Add(int a, int b) { return Channel.Add(a, b); }
}";

        /// <summary>
        /// Resolved by name with throwOnError set, so a type that cannot be found throws when the
        /// class is first used instead of yielding null.
        /// </summary>
        static readonly Type AlienFunctionType = typeof(FunctionBase).Assembly.GetType("PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.AlienFunction", true);

        static FunctionBase CreateAlienFunction(string metaFile, FunctionDefinition definition)
        {
            // The constructor is found with non-public instance binding and receives the meta file
            // path and the definition, in that order.
            return (FunctionBase)Activator.CreateInstance(AlienFunctionType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { metaFile, definition }, null);
        }

        /// <summary>
        /// The two integer argument types are added in argument order, matching Add(int a, int b).
        /// </summary>
        static FunctionDefinition Add(string address)
        {
            var definition = new FunctionDefinition { Name = "Add", Address = address, ContractName = "Calculator", MethodName = "Add", NameSpace = "http://alien.test/", ReturnType = DataType.Integer };
            definition.ArgumentTypes.Add(DataType.Integer);
            definition.ArgumentTypes.Add(DataType.Integer);
            return definition;
        }

        [Fact]
        public void AnAlienFunctionOfThePageCallsTheExternalService()
        {
            // The same address serves as the hosted endpoint and as the function's target.
            string address = "http://localhost:" + TestPorts.Free() + "/alien094/Calculator";
            using (var host = new ServiceHost(typeof(AlienCalculator)))
            {
                host.AddServiceEndpoint(typeof(IAlienCalculator), new BasicHttpBinding(), address);
                host.Open();

                // A fresh random folder keeps each run's proxy and meta file apart.
                string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(folder);
                string metaFile = Path.Combine(folder, "survey.bmix");
                // The proxy assembly is written beside the meta file, under the name
                // AlienProxyHelper gives for this address and meta file.
                var options = new CompilerParameters(new[] { "System.dll", "System.ServiceModel.dll" }, Path.Combine(folder, AlienProxyHelper.GetLocalProxyFileName(address, "survey.bmix")));
                Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(options, ProxySource).Errors.HasErrors);

                FunctionBase function = CreateAlienFunction(metaFile, Add(address));
                object result;
                string message;
                // TryEval reports success through its return value, with the sum in result and no
                // message: 2 + 3 gives 5.
                Assert.True(function.TryEval(new object[] { 2, 3 }, out result, out message));
                Assert.Equal(5, result);
                Assert.Null(message);
            }
        }

        [Fact]
        public void AFailingCallIsReportedAsFalseWithTheMessage()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // No service listens at this address and no proxy is compiled into the folder, so
            // evaluation must fail.
            FunctionBase function = CreateAlienFunction(Path.Combine(folder, "survey.bmix"), Add("http://localhost:" + TestPorts.Free() + "/alien094/Missing"));
            object result;
            string message;
            // The failure is reported, not thrown: the call returns false, with a null result and
            // a non-empty message.
            Assert.False(function.TryEval(new object[] { 2, 3 }, out result, out message));
            Assert.Null(result);
            Assert.False(string.IsNullOrEmpty(message));
        }

        [Theory]
        [InlineData(DataType.Enumeration, typeof(string))]
        [InlineData(DataType.Fixed, typeof(decimal))]
        [InlineData(DataType.Datetime, typeof(DateTime))]
        [InlineData(DataType.Set, typeof(int[]))]
        public void DataTypesMapToTheTypesTheServicePasses(DataType dataType, Type expected)
        {
            // Invoke wraps whatever ToType throws in TargetInvocationException, so the
            // ArgumentException is read from InnerException.
            var toType = AlienFunctionType.GetMethod("ToType", BindingFlags.Static | BindingFlags.NonPublic);
            Assert.Equal(expected, toType.Invoke(null, new object[] { dataType }));
            // Classification has no mapping and must be rejected; this check repeats for each data
            // row.
            var ex = Assert.Throws<TargetInvocationException>(() => toType.Invoke(null, new object[] { DataType.Classification }));
            Assert.IsType<ArgumentException>(ex.InnerException);
        }

        static FieldDataEx Answer(string name)
        {
            return new FieldDataEx { BasicFieldDefinition = new BasicFieldDefinition(name, FieldDefinitionType.String) };
        }

        [Fact]
        public void ThePageFieldsAreTakenFromTheInterviewDataInPageOrder()
        {
            var first = Answer("Name");
            // The fields are in data order Age, Name, NAME, Other, and NAME differs from Name only
            // by case.
            var data = new InterviewData { Fields = new FieldDataExCollection { FieldData = new List<FieldDataEx> { Answer("Age"), first, Answer("NAME"), Answer("Other") }, FieldPropertyDefinitions = new List<PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition.FieldPropertyDefinition>() } };
            var row = new RowGroupDefinition();
            row.RouteItems.Add(new FieldDefinition { Name = "name" });
            // Page order is a row group holding name, then Age, then a field that has no data.
            var page = new List<RouteItemDefinition> { row, new FieldDefinition { Name = "Age" }, new FieldDefinition { Name = "Missing" } };

            var extract = typeof(FunctionBase).Assembly.GetType("PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.FieldDataHelper", true).GetMethod("ExtractFieldDataList", new[] { typeof(InterviewData), typeof(List<RouteItemDefinition>) });
            var fields = (FieldDataExCollection)extract.Invoke(null, new object[] { data, page });

            // Fields follow page order, row group items included, and names match ignoring case.
            // The lowercase name picks the first match, the Name instance rather than NAME.
            // Missing is dropped, and Other is left out because it is not on the page.
            Assert.Equal(new[] { "Name", "Age" }, fields.FieldData.Select(f => f.BasicFieldDefinition.Name));
            Assert.Same(first, fields.FieldData[0]);
            // The property definitions list is passed on by reference, not copied.
            Assert.Same(data.Fields.FieldPropertyDefinitions, fields.FieldPropertyDefinitions);
            // Interview data with Fields left unset gives null rather than an empty collection.
            Assert.Null(extract.Invoke(null, new object[] { new InterviewData(), page }));
        }

        // Formats 4 and older: the text of a run reaches the client element by element.
        [Theory]
        [InlineData("Convert")]
        [InlineData("Convert2")]
        [InlineData("Convert3")]
        [InlineData("Convert4")]
        public void TheTextOfARunIsSentInTheOlderFormats(string format)
        {
            // The bold span splits the text into more than one piece, so joining the element texts
            // shows that nothing is dropped or reordered.
            var text = new PritaNor.Blaise.Layout.TextMarkup.RichText("Hello <b>big</b> world");
            text.Parse(new PritaNor.Blaise.Layout.TextMarkup.Parser(), new string[0], PritaNor.Blaise.Layout.Types.HorizontalAlignment.Left);
            // Each format method is a private static overload, picked by its exact parameter
            // types.
            var convert = typeof(FunctionBase).Assembly.GetType("PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.ResponseTransformer", true)
                .GetMethod(format, BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(PritaNor.Blaise.Layout.TextMarkup.RichText), typeof(PritaNor.Blaise.Layout.Types.HorizontalAlignment) }, null);

            var converted = (IRichText)convert.Invoke(null, new object[] { text, PritaNor.Blaise.Layout.Types.HorizontalAlignment.Left });

            var elements = converted.GetTextElements().Cast<IParagraph>().SelectMany(p => p.GetRuns()).SelectMany(r => r.GetElements()).ToList();
            // Every element is cast to ITextElement, so any other element kind fails the test, and
            // the joined texts must restore the text without its markup.
            Assert.Equal("Hello big world", string.Concat(elements.Cast<ITextElement>().Select(e => e.Text)));
        }

        public static IEnumerable<object[]> StreamedDefinitions()
        {
            yield return new object[] { PageDefinitionSerializer.GetXmlSerializer(), new PageDefinition() };
            yield return new object[] { CustomPageDefinitionSerializer.GetXmlSerializer(), new CustomPageDefinition() };
            yield return new object[] { DatamodelDefinitionSerializer.GetXmlSerializer(), new DatamodelDefinition() };
        }

        [Theory]
        [MemberData(nameof(StreamedDefinitions))]
        public void AStreamedDefinitionIsReadBackFromItsZippedXml(XmlSerializer serializer, object definition)
        {
            var zipped = new MemoryStream();
            // Disposing the gzip stream flushes the compressed bytes into the memory stream;
            // ToArray still works after the memory stream is closed along with it.
            using (var zip = new GZipStream(zipped, CompressionMode.Compress))
            {
                serializer.Serialize(zip, definition);
            }

            using (var zip = new GZipStream(new MemoryStream(zipped.ToArray()), CompressionMode.Decompress))
            {
                // Only the type that is read back is checked, not its members.
                Assert.IsType(definition.GetType(), serializer.Deserialize(zip));
            }
        }
    }

    public class Part094_SelectRecordTests
    {
        // The record selection is sent for a field of the sample survey that has no lookup: the
        // rules service answers with a failure, which the page response carries.
        [Fact]
        public void AFailedSelectionIsReportedInsteadOfThePage()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            var proxy = new PritaNor.Blaise.Runtime.DataEntry2.ClientProxy.DataEntryServiceClientProxy("localhost", park.ExternalPort, new PritaNor.Blaise.Security.BlaiseTokens(string.Empty, string.Empty));
            // The start page response supplies the interview state that the selection is sent
            // with.
            var start = proxy.GetStartResponse201606(new PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.GoToStartPageAction3 { State = new PritaNor.Blaise.Runtime.DataContract.Common.State.InterviewState { InstrumentId = Guid.Parse(ServerParkDomain.SurveyId), InstrumentName = "Sample", ServerPark = ServerParkDomain.ParkName } });
            var name = new FieldData { BasicFieldDefinition = new BasicFieldDefinition("Name", FieldDefinitionType.String), Answer = new PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.StringAnswerValue { AnswerValue = new PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues.StringObjectValue { Value = "Anna" } } };

            var response = proxy.GetPageResponse201606(new PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.SelectRecordAction201606 { State = start.InterviewState, InterviewData = new InterviewData(), FieldName = "Name", Fields = new[] { name } });

            Assert.False(response.Result.IsSucceeded);
        }
    }

    /// <summary>
    /// Tests in one xUnit collection run one after another, so these do not overlap the
    /// collection's other tests.
    /// </summary>
    [Collection(NetTcpLast.Name)]
    public class Part094_ProxyManagerTests
    {
        // A park whose CATI server is this machine gets the CATI service in-process.
        [Fact]
        public void CatiProxyOfAParkOnThisMachineIsTheInProcessService()
        {
            // A park is hosted with the CATI service for the length of the using block.
            using (ServerParkHosting.Open("LocalPark", TestPorts.Free(), "CATI"))
            {
                PritaNor.Blaise.Runtime.Cati.ClientProxy.CatiServerVersion version;
                // The out version tells how the service is reached, and Direct is expected for the
                // in-process service.
                var proxy = PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.ProxyManager.CreateCatiProxy("LocalPark", false, out version);

                Assert.IsType<PritaNor.Blaise.Runtime.Cati.ServiceContract.CatiDataService>(proxy);
                Assert.Equal(PritaNor.Blaise.Runtime.Cati.ClientProxy.CatiServerVersion.Direct, version);
            }
        }

        // The choice is cached per park: a second call gets the in-process service and its version too.
        [Fact]
        public void DataProxyOfAParkOnThisMachineIsTheInProcessServiceOnEveryCall()
        {
            using (ServerParkHosting.Open("LocalDataPark", TestPorts.Free(), "DATA"))
            {
                bool useFallBack;
                PritaNor.Blaise.Runtime.Data.ClientProxy.DataServerVersion first, second;
                // The first call's proxy is ignored, and only its version is kept to compare with
                // the second call's.
                PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.ProxyManager.CreateDataProxy("LocalDataPark", false, out useFallBack, out first);
                var proxy = PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.ProxyManager.CreateDataProxy("LocalDataPark", false, out useFallBack, out second);

                Assert.IsType<PritaNor.Blaise.Runtime.Data.ServiceContract.DataService>(proxy);
                Assert.Equal(PritaNor.Blaise.Runtime.Data.ClientProxy.DataServerVersion.Direct, first);
                Assert.Equal(PritaNor.Blaise.Runtime.Data.ClientProxy.DataServerVersion.Direct, second);
            }
        }
    }
}
