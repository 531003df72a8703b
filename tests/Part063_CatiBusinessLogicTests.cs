using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.Registry;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Management.IServiceContract;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Data.ServiceContract;
using DataLayer = PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using DS = PritaNor.Blaise.Data.DataStructure;
using M = PritaNor.Blaise.Meta.Model;
using Xunit;
using Contract = PritaNor.Blaise.Runtime.DataContract.Cati;
using Spec = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;

namespace PritaNor.Blaise.Tests.Runtime.Cati
{
    public class Part063_CatiBusinessLogicTests
    {
        static readonly int Today = new JulianDate(DateTime.UtcNow).JulianNumber;

        static DaybatchFile NewDaybatchFile(Guid instrumentId)
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            CatiDataFileHelper.DeployPath = folder;
            return new DaybatchFile(folder, instrumentId, Today, new UtcClock(), new TimeZoneHelper());
        }

        [Fact]
        public void DaybatchFileKeepsItsEntriesAndDialHistory()
        {
            var instrumentId = Guid.NewGuid();
            var daybatch = NewDaybatchFile(instrumentId);
            Assert.True(daybatch.CreateFile(Today, false));
            Assert.False(daybatch.CreateFile(Today, false)); // present: kept unless overwriting is allowed

            daybatch.AddDaybatchRecord(new DaybatchFileEntry { PrimaryKey = "17", StatusCode = EntryStatusCode.HardAppoint, FutureStatusCode = EntryStatusCode.HardAppoint, InterviewerName = "anna" });
            daybatch.AddDaybatchRecord(new DaybatchFileEntry { PrimaryKey = "18", StatusCode = EntryStatusCode.Default, FutureStatusCode = EntryStatusCode.Default });
            Assert.Equal(new[] { "17", "18" }, daybatch.GetEntries().Select(e => e.PrimaryKey).OrderBy(k => k));
            Assert.Equal(EntryStatusCode.HardAppoint, daybatch.GetEntry("17").StatusCode);

            Assert.True(daybatch.AddDialHistoryRecord(instrumentId, "17", 1, 1, 0, "anna", "Busy", "UTC"));
            Assert.True(daybatch.DialHistoryRecordExists("17", 1, 1, 0));
            Assert.False(daybatch.DialHistoryRecordExists("17", 2, 1, 0));

            daybatch.RemoveDaybatchRecord("18");
            Assert.Equal(new[] { "17" }, daybatch.GetEntries().Select(e => e.PrimaryKey));
        }

        [Fact]
        public void SpecificationFromTheContractIsStoredAsXmlAndSentBack()
        {
            CatiMappingConfig.Config();
            var sent = new Contract.CatiSpecification201606
            {
                DaybatchParameters = new Contract.DaybatchParameters { DaybatchSize = 40, MaxNumberOfCalls = 6 },
                SurveyDaysCollection = new Contract.SurveyDaysCollection { SurveyDays = new List<Contract.SurveyDay> { new Contract.SurveyDay { Date = Today, Active = true } } }
            };
            var specification = Mapper.Map<Contract.CatiSpecification201606, Spec.CatiSpecification>(sent);
            Assert.Equal(Today, specification.SurveyDaysCollection.SurveyDays.Single().Date.JulianNumber);

            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bcs");
            SpecificationXmlSerializer.SerializeXmlFile(fileName, specification);
            var read = SpecificationXmlSerializer.DeserializeXmlFile(fileName, false);
            var back = Mapper.Map<Spec.CatiSpecification, Contract.CatiSpecification201606>(read);
            Assert.Equal(40, back.DaybatchParameters.DaybatchSize);
            Assert.Equal(6, back.DaybatchParameters.MaxNumberOfCalls);
            Assert.Equal(Today, back.SurveyDaysCollection.SurveyDays.Single().Date);
        }

        [Fact]
        public void RegisterReadsBackItsSortedKeysAndValues()
        {
            var register = new Register("");
            register.OpenKey("\\Survey\\Daybatch", true);
            register.WriteInteger("Size", 40);
            register.WriteString("Name", "first");
            register.WriteString("name", "second"); // names differ only in case: the same value
            register.OpenKey("\\Survey\\Appointments", true);
            register.CloseKey();
            var stream = new MemoryStream();
            register.SaveToStream(stream);

            var read = new Register("");
            read.LoadFromStream(new MemoryStream(stream.ToArray()));
            Assert.Equal(new[] { "Appointments", "Daybatch" }, read.GetKeyNames("\\Survey"));
            Assert.True(read.OpenKey("\\Survey\\Daybatch", false));
            Assert.Equal(40, read.ReadInteger("Size"));
            Assert.Equal("second", read.ReadString("Name"));
            Assert.False(read.OpenKey("\\Survey\\Treatments", false));
        }

        [Fact]
        public void Version4SpecificationFileIsImportedWithItsTimesRescaled()
        {
            var register = new Register("");
            register.WriteString("SurveyDescription", "Labour force");
            register.OpenKey("\\DaybatchParameters", true);
            register.WriteInteger("DaybatchSize", 30);
            register.OpenKey("\\TimeZoneCollection", true);
            register.WriteInteger("DoNotCallAfter", 541);
            register.WriteEncryptedInteger("AppointmentGrace", 9, "key"); // hidden values are not read
            register.OpenKey("\\SchedulerParameters\\2", true);
            register.WriteString("Name", "SoftAppointment");
            register.OpenKey("\\SchedulerParameters\\10", true);
            register.WriteString("Name", "HardAppointment");
            register.OpenKey("\\TimeSliceCollection\\Sets\\1", true);
            register.WriteString("Code", "EV");
            register.OpenKey("Slices\\1", true);
            register.WriteString("Days", "0111110");
            register.WriteInteger("StartTime", 217);
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bts");
            using (var file = File.Create(fileName))
            {
                register.SaveToStream(file);
            }

            var specification = CatiSpecificationHelper.GetCatiSpecification(fileName);
            Assert.Equal("Labour force", specification.SurveyDescription);
            Assert.Equal(30, specification.DaybatchParameters.DaybatchSize);
            Assert.Equal(2701, specification.TimeZoneCollection.DoNotCallAfter);
            Assert.Equal(new Spec.TimeZoneCollection().AppointmentGrace, specification.TimeZoneCollection.AppointmentGrace);
            Assert.Equal(new[] { "SoftAppointment", "HardAppointment" }, specification.SchedulerParameters.Select(p => p.Name));
            var slice = specification.TimeSliceCollection.GetTimeSliceSet("EV").Slices.Single();
            Assert.Equal(1081, slice.StartTime);
            Assert.Equal(5, slice.WeekDays.Count);
        }

        [Fact]
        public void SummaryShowsWhoTreatsWhichCase()
        {
            var instrumentId = Guid.NewGuid();
            var daybatch = NewDaybatchFile(instrumentId);
            daybatch.CreateFile(Today, false);
            daybatch.AddDaybatchRecord(new DaybatchFileEntry { PrimaryKey = "17", StatusCode = EntryStatusCode.Default });
            daybatch.AddDaybatchRecord(new DaybatchFileEntry { PrimaryKey = "18", StatusCode = EntryStatusCode.Default });
            var entry = daybatch.GetEntry("17");
            entry.StatusCode = EntryStatusCode.BeingTreated;
            entry.IssuedTo = "anna";
            entry.IssuedAt = DateTime.UtcNow;
            daybatch.UpdateDaybatchRecord(entry, true);

            var specification = new Spec.CatiSpecification();
            specification.SurveyTreatments.Add(new Spec.SurveyTreatment(Spec.Enums.Treatment.Questionnaire) { InstrumentId = instrumentId });
            var summary = new ManagementInfo(specification, daybatch).GetSummaryInfo(true, "ActivePrimaryKeys");
            Assert.Equal("anna", summary.ActivePrimaryKeys.Single(k => k.Key == "17").Value);
            Assert.Single(summary.ActivePrimaryKeys);
            Assert.Single(SummaryInfo.Convert201606(summary).SummaryInfo);
        }

        [Fact]
        public void SpecificationOfAnInstrumentIsReadFromItsFileAndAnInstrumentWithoutOneIsRefused()
        {
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bcs");
            var written = new Spec.CatiSpecification();
            written.DaybatchParameters.DaybatchSize = 25;
            SpecificationXmlSerializer.SerializeXmlFile(fileName, written);
            var config = new InstrumentConfiguration { InstrumentId = Guid.NewGuid().ToString(), CatiSpecificationFileName = fileName };

            var specification = (Spec.CatiSpecification)CatiSpecificationCache.Instance.GetSpecification(config);
            Assert.Equal(25, specification.DaybatchParameters.DaybatchSize);
            Assert.Same(specification, CatiSpecificationCache.Instance.GetSpecification(config));

            var notCati = new InstrumentConfiguration { InstrumentId = Guid.NewGuid().ToString(), CatiSpecificationFileName = "" };
            Assert.Equal(CatiException.NoCatiInstrument, Assert.Throws<CatiException>(() => CatiSpecificationCache.Instance.GetSpecification(notCati)).ErrorCode);
        }
    

        [Fact]
        public void AppointmentDueNowIsScheduledAndSelectedForTheInterviewer()
        {
            var daybatch = NewDaybatchFile(Guid.NewGuid());
            daybatch.CreateFile(Today, false);
            var now = new DateTime(DateTime.Now.Ticks, DateTimeKind.Unspecified);
            daybatch.AddDaybatchRecord(new DaybatchFileEntry { PrimaryKey = "21", StatusCode = EntryStatusCode.NewAppointmentForToday, FutureStatusCode = EntryStatusCode.HardAppoint, StartTime = now.AddMinutes(-1), EndTime = now.AddHours(1) });
            daybatch.AddDaybatchRecord(new DaybatchFileEntry { PrimaryKey = "22", StatusCode = EntryStatusCode.NewAppointmentForToday, FutureStatusCode = EntryStatusCode.HardAppoint, StartTime = now.AddMinutes(30), EndTime = now.AddHours(1) });
            var security = (ISecurityManagementService)ServiceStub.For<ISecurityManagementService>(new Dictionary<string, Func<object[], object>>
            {
                { "GetUser201606", args => new User201606 { Name = (string)args[0], Claims = new IdentityClaim[0] } }
            });
            var specification = new Spec.CatiSpecification();
            specification.InitSchedulerParameters();
            var scheduler = new DaybatchScheduler(daybatch, specification, null, new CatiIdentityProvider(security, false), now);

            foreach (var entry in daybatch.GetEntries())
            {
                scheduler.ScheduleDaybatchEntry(entry);
                daybatch.UpdateDaybatchRecord(entry, true);
            }
            Assert.Equal(EntryStatusCode.HardAppoint, daybatch.GetEntry("21").StatusCode);
            Assert.Equal(EntryStatusCode.NotActive, daybatch.GetEntry("22").StatusCode); // waits for its start time
            string selectionPath;
            Assert.Equal("21", scheduler.Select("anna", out selectionPath).PrimaryKey);
        }
    

        [Fact]
        public void DialHistoryQueryListsTheDialsOfDaybatchInstrumentsOnly()
        {
            var instrumentId = Guid.NewGuid();
            var daybatch = NewDaybatchFile(instrumentId);
            daybatch.CreateFile(Today, false);
            daybatch.AddDialHistoryRecord(instrumentId, "17", 1, 1, 0, "anna", "Busy", "UTC");
            daybatch.AddDialHistoryRecord(Guid.NewGuid(), "18", 1, 1, 0, "anna", "Busy", "UTC"); // an instrument not configured
            Directory.CreateDirectory(new ConfigurationFileReader(typeof(ConfigurationLogic).Assembly).GetAppSettingsValue("DeployFolder"));
            var configuration = new ConfigurationLogic();
            configuration.SetInstrumentConfiguration(new InstrumentConfiguration
            {
                InstrumentName = "Dials", InstrumentId = instrumentId.ToString(), ServerParkName = "Park", SurveyRoot = "Surveys/Dials",
                MetaFileName = "Dials.bmix", DataFileName = "Dials.bdix", ResourceFileName = "Dials.blrd", InitialLayoutSetGroupName = "Default",
                CaseManagementMode = CaseManagementMode.InDaybatch
            });
            try
            {
                // CatiActionCreator builds this (internal) action for a SelectDialHistoryQuery; it is out of the build
                var type = typeof(ICatiActionCreator).Assembly.GetType("PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.QueryResponseDoActions.DoSelectDialHistoryQueryResponseAction");
                var doAction = (IDoAction<Contract.IQueryResponse>)Activator.CreateInstance(type, true);
                type.GetProperty("Action").SetValue(doAction, new Contract.Actions.SelectDialHistoryQueryResponseAction201606 { Settings = new Contract.Actions.QuerySettings { TableName = "DialHistory" } });
                type.GetProperty("DaybatchFile").SetValue(doAction, daybatch);
                var response = new Contract.QueryResponse201606();
                doAction.ExecuteAction(response);

                Assert.Equal("17", response.Table.Rows.Cast<System.Data.DataRow>().Single()["PrimaryKeyValue"]);
                Assert.Equal(1, response.TotalRecords);
            }
            finally
            {
                configuration.DeleteInstrumentConfiguration(instrumentId.ToString());
            }
        }

        static void Field(M.IMetaDefinitionCollection owner, string name, M.IBlaiseType type)
        {
            ((M.IFieldDefinition)owner.Add(name, M.DefinitionStructure.Field)).BlaiseType = type;
        }

        // A block type with one field, named as the type of a field.
        static M.INameType Block(M.IDataModel model, string name, string field, M.IBlaiseType type)
        {
            Field(((M.IBlockDefinition)model.Definitions.Add(name, M.DefinitionStructure.Block)).Definitions, field, type);
            return M.MetaFactory.CreateNameType(name);
        }

        // A survey (Phone, Region North/South, Age and the CATI block's call and dial arrays) whose .bmix
        // holds the source and the prepared model, with one case per (phone, region, age) in its
        // database, configured as an instrument.
        static InstrumentConfiguration SurveyWithCases(params string[][] cases)
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Calls";
            Field(model.Definitions, "Phone", M.MetaFactory.CreateStringType(20));
            var region = M.MetaFactory.CreateEnumerationType();
            region.Categories.Add("North");
            region.Categories.Add("South");
            Field(model.Definitions, "Region", region);
            Field(model.Definitions, "Age", M.MetaFactory.CreateRangeType(0, 120));
            var calls = Block(model, "TCatiCall", "RegsCalls", M.MetaFactory.CreateArrayType(1, 5, Block(model, "TCall", "NrOfDials", M.MetaFactory.CreateRangeType(0, 99))));
            var slices = Block(model, "TCatiSlices", "DialData", M.MetaFactory.CreateArrayType(1, 5, Block(model, "TDial", "WeekDay", M.MetaFactory.CreateRangeType(1, 7))));
            var cati = (M.IBlockDefinition)model.Definitions.Add("TCatiMana", M.DefinitionStructure.Block);
            Field(cati.Definitions, "CatiCall", calls);
            Field(cati.Definitions, "CatiSlices", slices);
            Field(model.Definitions, "CatiMana", M.MetaFactory.CreateNameType("TCatiMana"));
            var phone = (M.IAtomicNameExpression)model.Definitions.CreateExpression(M.ExpressionStructure.Name);
            phone.Name = "Phone";
            model.KeyDefinitions.Add("PRIMARY").FieldNames.Add(phone);
            var source = new MemoryStream();
            model.WriteCompressedToStream(M.MetaFactory.CreateDocumentSettings(), source);
            var prepared = new MemoryStream();
            IPreparedDatamodel preparedModel = PreparedDatamodelCreator.Convert(model);
            preparedModel.WriteCompressedToStream(prepared);
            string bmix = Path.Combine(folder, "Calls.bmix"), bdix = Path.Combine(folder, "Calls.bdix");
            var factory = new DataLayer.ManagerFactory(bmix, true, true, false);
            factory.BeginWrite();
            factory.ModelInfoManager.WriteModelInfo(new DataLayer.ModelInfo { MetaXml = source.ToArray(), PreparedMetaXml = prepared.ToArray(), Version = 20 });
            factory.CommitWrite();
            DataInterfaceFactory.CreateBlaiseDatabase(DataInterfaceFactory.CreateBlaiseDataInterface(bmix, Path.Combine(folder, "Calls.bdbx"), bdix));
            var accessor = new RecordAccessor { DataFileName = bdix };
            foreach (var values in cases)
            {
                DS.IDataRecord record = accessor.Connection.GetDataRecord();
                ((DS.IDataField)record.GetField("Phone")).Value.Assign("'" + values[0] + "'");
                ((DS.IDataField)record.GetField("Region")).Value.Assign(values[1]);
                ((DS.IDataField)record.GetField("Age")).Value.Assign(values[2]);
                var data = new MemoryStream();
                record.WriteCompressedData(data);
                accessor.WriteCompressedData(data.ToArray(), ValidationStatus.Clean, record.Keys.First().Fields, null);
            }
            var configuration = new InstrumentConfiguration
            {
                InstrumentName = "Calls", InstrumentId = Guid.NewGuid().ToString(), ServerParkName = "Park", SurveyRoot = "Surveys/Calls",
                MetaFileName = bmix, DataFileName = bdix, ResourceFileName = "Calls.blrd", InitialLayoutSetGroupName = "Default",
                CaseManagementMode = CaseManagementMode.InDaybatch
            };
            Directory.CreateDirectory(new ConfigurationFileReader(typeof(ConfigurationLogic).Assembly).GetAppSettingsValue("DeployFolder"));
            new ConfigurationLogic().SetInstrumentConfiguration(configuration);
            return configuration;
        }

        // The creator reads every case of the survey's data file and lets through the select
        // expression only the cases it matches; an expression that does not parse lets every case pass.
        [Theory]
        [InlineData("Region = South AND Age > 30", new[] { "222" })]
        [InlineData("Region = ", new[] { "111", "222", "333" })]
        public void DaybatchHoldsTheCasesTheSelectExpressionMatches(string selectExpression, string[] expected)
        {
            var configuration = SurveyWithCases(new[] { "111", "1", "40" }, new[] { "222", "2", "40" }, new[] { "333", "2", "20" });
            var specification = new Spec.CatiSpecification();
            specification.SurveyDaysCollection.SurveyDays.Add(new Spec.SurveyDay { Date = new JulianDate(Today), Active = true });
            specification.FieldSelection.Add(new Spec.FieldSelectionItem { Name = "Phone", Function = Spec.Enums.FieldSelectionFunction.Telephone });
            specification.SelectFieldsCollection.SelectExpression = selectExpression;
            var daybatch = NewDaybatchFile(new Guid(configuration.InstrumentId));
            var cases = new CaseDataProvider((IPreparedDatamodel)PritaNor.Blaise.Meta.Caching.CacheContext.CacheInstance.GetMetaEntity(configuration.MetaFileName, true),
                new DataService(), null, configuration);
            try
            {
                var creator = new DaybatchCreator(new JulianDate(Today), specification, cases, daybatch, configuration, null);

                Assert.Equal(CreateDaybatchResult.Success, creator.Create());
                Assert.Equal(expected, daybatch.GetEntries().Select(e => e.PrimaryKey.Trim()).OrderBy(k => k)); // key values are padded to the key field's width
            }
            finally
            {
                new ConfigurationLogic().DeleteInstrumentConfiguration(configuration.InstrumentId);
            }
        }
    }
}