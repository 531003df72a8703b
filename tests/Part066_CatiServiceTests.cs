/*
 * Builds a throwaway CATI survey and drives the CATI data service against it in process.
 * CatiSurvey writes a model, its cases, a CATI specification and an instrument configuration to
 * disk. It then hosts the data, session, park and security services that daybatch creation and
 * case selection call. Disposing it closes those hosts and removes the configuration entry. Each
 * test sends actions to CatiDataService, or runs them through CatiActionCreator, and reads results
 * back with the fixture's Daybatch and DialHistory queries, which filter on the survey's own
 * instrument id.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Cati.ServiceContract;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.Data.ServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Runtime.Session.ServiceContract;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Management.IServiceContract;
using PritaNor.Blaise.Stubs.ServerPark;
using Xunit;
using QuerySettings = PritaNor.Blaise.Runtime.DataContract.Cati.Actions.QuerySettings;
using DataLayer = PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using DS = PritaNor.Blaise.Data.DataStructure;
using M = PritaNor.Blaise.Meta.Model;
using Spec = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;

namespace PritaNor.Blaise.Tests.Runtime.Cati
{
    /// <summary>
    /// A CATI survey as a server park holds it: its model (with the CATI management block) and cases on
    /// disk, its configuration and CATI specification, the data and session services (076, 112) on
    /// one localhost port that the deploy service names for its park, and the security management
    /// service (beside the deploy service on the management port) that knows the interviewer "anna".
    /// </summary>
    internal sealed class CatiSurvey : IDisposable
    {
        /// <summary>
        /// Park name used in every action the tests send and in the instrument configuration, so
        /// both point at the same park.
        /// </summary>
        public const string Park = "CatiPark";
        /// <summary>
        /// A new id for each survey keeps its settings folder, configuration entry and query filter
        /// apart from any other survey.
        /// </summary>
        public readonly Guid InstrumentId = Guid.NewGuid();
        /// <summary>
        /// Every host opened in the constructor, disposed in the order they were added.
        /// </summary>
        readonly List<IDisposable> _hosts = new List<IDisposable>();

        /// <param name="cases">"Id,Age,City" for each case</param>
        public CatiSurvey(params string[] cases)
        {
            // DoResponseAction refuses a relative DeployFolder: the tests' one made rooted; and a free
            // management port. Both in the configuration that Mono's ConfigurationManager reads.
            var system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The private Configuration property of that system gives the AppSettings collection
            // the application reads, which can then be changed in place.
            var settings = ((Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system)).AppSettings.Settings;
            settings["DeployFolder"].Value = Path.GetFullPath(settings["DeployFolder"].Value);
            // The free port goes into both the static setting and the app setting, so code reading
            // either one finds the same management port.
            PritaNor.Blaise.Shared.Util.ConfigurationManager.ManagementCommunicationPort = TestPorts.Free();
            settings["ManagementCommunicationPort"].Value = PritaNor.Blaise.Shared.Util.ConfigurationManager.ManagementCommunicationPort.ToString();
            // Files live under DeployFolder/Settings/<instrument id>, the same folder that is
            // given as SurveyRoot below.
            string folder = Path.Combine(settings["DeployFolder"].Value, FolderNames.Settings, InstrumentId.ToString());
            Directory.CreateDirectory(folder);
            // The meta file and the data interface file share one base name; the database and
            // specification files take it too, each with its own extension.
            string bmix = Path.Combine(folder, "Survey.bmix"), bdix = Path.ChangeExtension(bmix, ".bdix");

            M.IDataModel model = CreateModel();
            IPreparedDatamodel prepared = PreparedDatamodelCreator.Convert(model);
            MemoryStream metaXml = new MemoryStream(), preparedXml = new MemoryStream();
            model.WriteCompressedToStream(M.MetaFactory.CreateDocumentSettings(), metaXml);
            prepared.WriteCompressedToStream(preparedXml);
            // The meta file gets the compressed model and its prepared form as one model info
            // record, written between BeginWrite and CommitWrite.
            var factory = new DataLayer.ManagerFactory(bmix, true, true, false);
            factory.BeginWrite();
            factory.ModelInfoManager.WriteModelInfo(new DataLayer.ModelInfo { MetaXml = metaXml.ToArray(), PreparedMetaXml = preparedXml.ToArray(), Version = 20 });
            factory.CommitWrite();
            // Creates the empty database from the meta file, a .bdbx database file and the .bdix
            // interface file, which RecordAccessor then opens.
            DataInterfaceFactory.CreateBlaiseDatabase(DataInterfaceFactory.CreateBlaiseDataInterface(bmix, Path.ChangeExtension(bmix, ".bdbx"), bdix));
            var accessor = new RecordAccessor { DataFileName = bdix };
            foreach (var values in cases.Select(c => c.Split(',')))
            {
                // Each case string is split on commas into a new record. For example, "1,34,Oslo"
                // sets Id '1', Age 34, City 'Oslo' and Phone '5551'. String values are quoted; the
                // range-typed Age is not.
                DS.IDataRecord record = accessor.Connection.GetDataRecord();
                ((DS.IDataField)record.GetField("Id")).Value.Assign("'" + values[0] + "'");
                ((DS.IDataField)record.GetField("Age")).Value.Assign(values[1]);
                ((DS.IDataField)record.GetField("City")).Value.Assign("'" + values[2] + "'");
                ((DS.IDataField)record.GetField("Phone")).Value.Assign("'555" + values[0] + "'");
                // The filled record is serialized to compressed bytes and stored with a Clean
                // status under the fields of its first key, the primary key on Id.
                var data = new MemoryStream();
                record.WriteCompressedData(data);
                accessor.WriteCompressedData(data.ToArray(), PritaNor.Blaise.Data.Shared.ValidationStatus.Clean, record.Keys.First().Fields, null);
            }

            var specification = new Spec.CatiSpecification();
            // The one survey day is today by UTC, marked active; the daybatches in these tests are
            // made for today.
            specification.SurveyDaysCollection.SurveyDays.Add(new Spec.SurveyDay { Date = new JulianDate(DateTime.UtcNow), Active = true });
            // Calls allowed all day (00:00 to 24:00), not only in the default 09:00 to 21:00 window, so a case is handed out at any hour.
            specification.TimeZoneCollection.DoNotCallBefore = 0;
            specification.TimeZoneCollection.DoNotCallAfter = 1441;
            // Phone is the telephone field; the dial test later sends case 1's phone value,
            // '5551', as the dialed number.
            specification.FieldSelection.Add(new Spec.FieldSelectionItem { Name = "Phone", Function = Spec.Enums.FieldSelectionFunction.Telephone });
            specification.SurveyTreatments.Add(new Spec.SurveyTreatment(Spec.Enums.Treatment.Dial) { InstrumentId = InstrumentId });
            // Scheduler parameters are set up after the survey days, time window, fields and
            // treatments, and then the whole specification is written as XML to the .bcs file.
            specification.InitSchedulerParameters();
            string bcs = Path.ChangeExtension(bmix, ".bcs");
            Spec.IO.SpecificationXmlSerializer.SerializeXmlFile(bcs, specification);
            // The CATI actions below pass only the instrument id and park name, so this entry is
            // how they reach the meta, data and specification files.
            new ConfigurationLogic().SetInstrumentConfiguration(new InstrumentConfiguration
            {
                InstrumentName = "Survey", InstrumentId = InstrumentId.ToString(), ServerParkName = Park, SurveyRoot = folder,
                MetaFileName = bmix, DataFileName = bdix, CatiSpecificationFileName = bcs, ResourceFileName = "Survey.blrd",
                InitialLayoutSetGroupName = "Default", CaseManagementMode = CaseManagementMode.InDaybatch
            });

            // The data and session services share one free port, and the park is registered with
            // that port.
            int port = TestPorts.Free();
            // PortSharing takes the management port and is handed to the park hosting; the
            // security stub is hosted on its HttpPort.
            var sharing = new PortSharing(PritaNor.Blaise.Shared.Util.ConfigurationManager.ManagementCommunicationPort);
            _hosts.Add(sharing);
            _hosts.Add(ServiceHosting.Open<IDataService>(new DataService(), ServiceNames.DataAddress, port));
            _hosts.Add(ServiceHosting.Open<ISessionService>(new SessionService(), ServiceNames.SessionAddress, port));
            // Registers the park under its name with the data port and the DATA and SESSION roles.
            _hosts.Add(ServerParkHosting.Open(sharing, Park, port, "DATA", "SESSION"));
            // For the name anna, the stub answers GetUser201606 with a user named anna and no
            // claims; for any other name it returns null.
            _hosts.Add(ServiceHosting.Open<ISecurityManagementService>(ServiceStub.For<ISecurityManagementService>(new Dictionary<string, Func<object[], object>>
            {
                { "GetUser201606", args => (string)args[0] == "anna" ? new User201606 { Name = "anna", Claims = new IdentityClaim[0] } : null }
            }), ServiceNames.SecurityManagementAddress, sharing.HttpPort));
        }

        public void Dispose()
        {
            // Hosts are closed before the instrument configuration is deleted.
            _hosts.ForEach(host => host.Dispose());
            new ConfigurationLogic().DeleteInstrumentConfiguration(InstrumentId.ToString());
        }

        static M.IFieldDefinition Field(M.IMetaNameScope scope, string name, M.IBlaiseType type)
        {
            // Adds a field definition with the given name to the scope, whether that is the model
            // or a block, and gives it the type.
            var field = (M.IFieldDefinition)scope.Definitions.Add(name, M.DefinitionStructure.Field);
            field.BlaiseType = type;
            return field;
        }

        static M.IMetaNameScope Block(M.IMetaNameScope scope, string name)
        {
            // Blocks come back as name scopes so that Field can add their fields to them.
            return (M.IMetaNameScope)scope.Definitions.Add(name, M.DefinitionStructure.Block);
        }

        static M.IEnumerationType Enumeration(params string[] categories)
        {
            // Categories are added in the order given, so the first argument becomes the first
            // category.
            var type = M.MetaFactory.CreateEnumerationType();
            foreach (var category in categories) type.Categories.Add(category);
            return type;
        }

        // Id (the primary key), Age, City and Phone (the number to dial), and the CATI management block (CatiMana) as 063 reads it.
        static M.IDataModel CreateModel()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            Field(model, "Id", M.MetaFactory.CreateStringType(10));
            // The primary key is declared through a name expression that refers to the Id field by
            // name.
            var id = (M.IAtomicNameExpression)model.Definitions.CreateExpression(M.ExpressionStructure.Name);
            id.Name = "Id";
            model.KeyDefinitions.Add(M.KeyStructure.Primary).FieldNames.Add(id);
            Field(model, "Age", M.MetaFactory.CreateRangeType(0, 120));
            Field(model, "City", M.MetaFactory.CreateStringType(20));
            Field(model, "Phone", M.MetaFactory.CreateStringType(20));
            M.IBlaiseType date = M.MetaFactory.CreateBlaiseType(M.TypeStructure.Date), time = M.MetaFactory.CreateBlaiseType(M.TypeStructure.Time);
            // One category list, shared by BCall.DialResult and BCallMana.CallResult.
            var dialResult = new[] { "Response", "NoAnswer", "Busy", "Appointment", "NonResponse", "AnswerService", "Disconnected", "Others" };
            var call = Block(model, "BCall");
            Field(call, "WhoMade", M.MetaFactory.CreateStringType(20));
            Field(call, "DayNumber", M.MetaFactory.CreateIntegerType());
            Field(call, "DialTime", time);
            Field(call, "NrOfDials", M.MetaFactory.CreateIntegerType());
            Field(call, "DialResult", Enumeration(dialResult));
            var dial = Block(model, "BDialData");
            Field(dial, "WeekDay", M.MetaFactory.CreateRangeType(1, 7));
            Field(dial, "DialTime", time);
            var appoint = Block(model, "BAppoint");
            Field(appoint, "AppointType", Enumeration("NoPreference", "Period", "Date", "WeekDay"));
            Field(appoint, "DateStart", date);
            Field(appoint, "TimeStart", time);
            Field(appoint, "DateEnd", date);
            Field(appoint, "TimeEnd", time);
            Field(appoint, "WeekDays", M.MetaFactory.CreateSetType(Enumeration("Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday")));
            Field(appoint, "WhoMade", M.MetaFactory.CreateStringType(20));
            var calls = Block(model, "BCallMana");
            Field(calls, "NrOfCall", M.MetaFactory.CreateIntegerType());
            Field(calls, "FirstDay", date);
            // RegsCalls holds up to five BCall entries, indexed 1 to 5; DialData in BSliceMana has
            // the same bounds.
            Field(calls, "RegsCalls", M.MetaFactory.CreateArrayType(1, 5, M.MetaFactory.CreateNameType("BCall")));
            Field(calls, "CallResult", Enumeration(dialResult));
            var slices = Block(model, "BSliceMana");
            Field(slices, "NrOfDials", M.MetaFactory.CreateIntegerType());
            Field(slices, "DialData", M.MetaFactory.CreateArrayType(1, 5, M.MetaFactory.CreateNameType("BDialData")));
            var cati = Block(model, "BCatiMana");
            Field(cati, "CatiAppoint", M.MetaFactory.CreateNameType("BAppoint"));
            Field(cati, "CatiCall", M.MetaFactory.CreateNameType("BCallMana"));
            Field(cati, "CatiSlices", M.MetaFactory.CreateNameType("BSliceMana"));
            // The blocks are only types until this field. CatiMana makes BCatiMana, and through it
            // the appointment, call and slice blocks, part of each record.
            Field(model, "CatiMana", M.MetaFactory.CreateNameType("BCatiMana"));
            return model;
        }

        /// <summary>
        /// Rows of this survey in a daybatch-file table, as the management service's queries answer them.
        /// </summary>
        public DataTable Daybatch()
        {
            return Query(new SelectDaybatchQueryResponseAction201606 { Settings = Settings("Daybatch") });
        }

        /// <summary>
        /// Rows of this survey in the DialHistory table, queried the same way as Daybatch.
        /// </summary>
        public DataTable DialHistory()
        {
            return Query(new SelectDialHistoryQueryResponseAction201606 { Settings = Settings("DialHistory") });
        }

        QuerySettings Settings(string table)
        {
            // Filters on the survey's id, as in InstrumentId = '<guid>', so rows belonging to
            // surveys from other tests are left out.
            return new QuerySettings { TableName = table, AndFilters = new[] { "InstrumentId = '" + InstrumentId + "'" } };
        }

        DataTable Query(QueryResponseAction201606 action)
        {
            // Instrument id and park are set here, so callers fill in only the query settings.
            action.MainInstrumentId = InstrumentId;
            action.ServerPark = Park;
            var response = new QueryResponse201606();
            new CatiActionCreator().CreateDoAction(action).ExecuteAction(response);
            // A failed query fails the test at once and reports the service's error message.
            Assert.True(response.Result.IsSucceeded, response.Result.ErrorMessage);
            return response.Table;
        }
    }

    /// <summary>
    /// Same collection as the proxy tests, so none of them runs at the same time as these.
    /// </summary>
    [Collection(NetTcpLast.Name)]
    public class Part066_CatiServiceTests
    {
        // An expression that does not parse lets every case pass.
        [Theory]
        [InlineData("Age > 40 AND City = 'Bergen'", new[] { "2", "3" })]
        [InlineData("Age > ", new[] { "1", "2", "3" })]
        public void DaybatchHoldsTheCasesThatTheSelectExpressionPicks(string selectExpression, string[] expected)
        {
            // With "Age > 40 AND City = 'Bergen'", case 1 (34, Oslo) drops out while cases 2 (61,
            // Bergen) and 3 (45, Bergen) stay, giving 2 and 3.
            using (var survey = new CatiSurvey("1,34,Oslo", "2,61,Bergen", "3,45,Bergen"))
            {
                // the survey's CATI specification gets its select expression as the management client sets it
                new CatiDataService().SendVoidResponse201606(new SetCatiSpecificationSelectFieldSettingsAction
                {
                    MainInstrumentId = survey.InstrumentId, ServerPark = CatiSurvey.Park,
                    SelectFieldSettings = new SetSelectFieldsSettings { SelectExpression = selectExpression, Fields = new List<SetSelectField>() }
                });
                // The daybatch is created only after the select expression is stored, so it is
                // built with that expression.
                new CatiDataService().SendVoidResponse201606(new CreateDaybatchAction201606 { MainInstrumentId = survey.InstrumentId, ServerPark = CatiSurvey.Park });

                var daybatch = survey.Daybatch();
                // Keys are trimmed and sorted, so the comparison holds whatever padding and row
                // order the table has.
                Assert.Equal(expected, daybatch.Rows.Cast<DataRow>().Select(r => ((string)r["PrimaryKeyValue"]).Trim()).OrderBy(k => k));
            }
        }

        [Fact]
        public void SpecificationSettingsAreSetAndReadBack()
        {
            // A survey without cases is enough, since only the specification is read and written.
            using (var survey = new CatiSurvey())
            {
                // Only the daybatch size and the maximum number of calls are set; both are read
                // back below.
                new CatiDataService().SendVoidResponse201606(new SetCatiSpecificationDaybatchParametersAction
                {
                    MainInstrumentId = survey.InstrumentId, ServerPark = CatiSurvey.Park, DaybatchParameters = new SetDaybatchParameters { DaybatchSize = 25, MaxNumberOfCalls = 4 }
                });

                var response = new CatiSpecificationResponse201606();
                // Reads the specification back with a separate action, so the values must have
                // been stored, not just accepted.
                new CatiActionCreator().CreateDoAction(new GetCatiSpecificationAction { MainInstrumentId = survey.InstrumentId, ServerPark = CatiSurvey.Park }).ExecuteAction(response);
                Assert.Equal(new[] { 25, 4 }, new[] { response.Specification.DaybatchParameters.DaybatchSize, response.Specification.DaybatchParameters.MaxNumberOfCalls });
            }
        }

        [Fact]
        public void SelectedCaseIsHandedOutAndItsDialShowsInTheQueries()
        {
            using (var survey = new CatiSurvey("1,34,Oslo"))
            {
                var service = new CatiDataService();
                service.SendVoidResponse201606(new CreateDaybatchAction201606 { MainInstrumentId = survey.InstrumentId, ServerPark = CatiSurvey.Park });

                // anna is the only user the security stub knows, and the only case, 1, is handed
                // out to her.
                var selected = service.GetActionResponse201606(new SelectFormAction201606 { MainInstrumentId = survey.InstrumentId, ServerPark = CatiSurvey.Park, State = new CatiState { InterviewerName = "anna" } });
                Assert.True(selected.Result.IsSucceeded, selected.Result.ErrorMessage);
                Assert.Equal("1", ((KeyValueKey)selected.KeyValue).KeyValue.Trim());
                // Call number, dial number and busy dials come from the selection, so the dial is
                // recorded against the call just handed out; 5551 is the phone value the fixture
                // gave case 1.
                service.SendVoidResponse201606(new SetDialedNumberAction201606 { MainInstrumentId = survey.InstrumentId, InstrumentId = survey.InstrumentId.ToString(), PrimaryKeyValue = ((KeyValueKey)selected.KeyValue).KeyValue, CallNumber = selected.CallNr, DialNumber = selected.DialNr, BusyDials = selected.BusyDials, DialedNumber = "5551" });
                // Closing the call with Busy is what the daybatch status check below expects.
                service.SendVoidResponse201606(new SetFormStatusAction201606 { MainInstrumentId = survey.InstrumentId, PrimaryKeyValue = ((KeyValueKey)selected.KeyValue).KeyValue, NewStatusCode = "Busy" });

                // Exactly one dial is expected, holding the sent number and the interviewer who
                // selected the case.
                var dial = survey.DialHistory().Rows.Cast<DataRow>().Single();
                Assert.Equal(new object[] { "5551", "anna" }, new[] { dial["DialedNumber"], dial["Interviewer"] });
                // StatusCode may come back as some other integer type, so both sides are compared
                // as long.
                Assert.Equal((long)EntryStatusCode.Busy, Convert.ToInt64(survey.Daybatch().Rows.Cast<DataRow>().Single()["StatusCode"]));
            }
        }
    }
}
