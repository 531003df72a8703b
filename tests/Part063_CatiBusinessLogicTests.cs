/*
 * Exercises the CATI business logic against real temporary files: daybatch files with their
 * entries and dial history, specification comparison, contract-to-XML round trips, registry
 * streams, version 4 specification import, management summaries, the specification cache, daybatch
 * scheduling, time zone conversion and dial history queries. Most tests build a fresh daybatch
 * file in a random temp folder through NewDaybatchFile, fill it, then check what the code under
 * test reads back. The dial history tests go through QueryDialHistory, which registers a throwaway
 * instrument configuration, runs the query action over the test's own daybatch file and removes
 * the configuration again. Several tests share static state: the deploy path, the AutoMapper maps,
 * the specification cache and the configuration database.
 */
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
using Xunit;
using Contract = PritaNor.Blaise.Runtime.DataContract.Cati;
using Spec = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;

namespace PritaNor.Blaise.Tests.Runtime.Cati
{
    public class Part063_CatiBusinessLogicTests
    {
        /// <summary>
        /// Julian day number of the UTC date, computed once when the class is first used and shared
        /// by every test as the daybatch day.
        /// </summary>
        static readonly int Today = new JulianDate(DateTime.UtcNow).JulianNumber;

        /// <summary>
        /// Gives each test its own empty folder, so files left by earlier tests or runs never
        /// collide with it.
        /// </summary>
        static DaybatchFile NewDaybatchFile(Guid instrumentId)
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // DeployPath is static, so after this line it points at the folder of the most recent
            // call and every test sees that value.
            CatiDataFileHelper.DeployPath = folder;
            return new DaybatchFile(folder, instrumentId, Today, new UtcClock(), new TimeZoneHelper());
        }

        [Fact]
        public void DaybatchFileKeepsItsEntriesAndDialHistory()
        {
            var instrumentId = Guid.NewGuid();
            var daybatch = NewDaybatchFile(instrumentId);
            // The folder is new, so the first create reports that a file was made.
            Assert.True(daybatch.CreateFile(Today, false));
            Assert.False(daybatch.CreateFile(Today, false)); // present: kept unless overwriting is allowed

            daybatch.AddDaybatchRecord(new DaybatchFileEntry { PrimaryKey = "17", StatusCode = EntryStatusCode.HardAppoint, FutureStatusCode = EntryStatusCode.HardAppoint, InterviewerName = "anna" });
            daybatch.AddDaybatchRecord(new DaybatchFileEntry { PrimaryKey = "18", StatusCode = EntryStatusCode.Default, FutureStatusCode = EntryStatusCode.Default });
            // Sorted before comparing, so the test does not depend on the order GetEntries
            // returns.
            Assert.Equal(new[] { "17", "18" }, daybatch.GetEntries().Select(e => e.PrimaryKey).OrderBy(k => k));
            Assert.Equal(EntryStatusCode.HardAppoint, daybatch.GetEntry("17").StatusCode);

            Assert.True(daybatch.AddDialHistoryRecord(instrumentId, "17", 1, 1, 0, "anna", "Busy", "UTC"));
            // A dial history record is found by key plus its three numbers; changing only the
            // first number on the next line finds nothing.
            Assert.True(daybatch.DialHistoryRecordExists("17", 1, 1, 0));
            Assert.False(daybatch.DialHistoryRecordExists("17", 2, 1, 0));

            // After removing "18", only "17" is expected back.
            daybatch.RemoveDaybatchRecord("18");
            Assert.Equal(new[] { "17" }, daybatch.GetEntries().Select(e => e.PrimaryKey));
        }

        [Fact]
        public void ClearedDaybatchLeavesNoActiveEntries()
        {
            var daybatch = NewDaybatchFile(Guid.NewGuid());
            daybatch.CreateFile(Today, false);
            daybatch.AddDaybatchRecord(new DaybatchFileEntry { PrimaryKey = "17", StatusCode = EntryStatusCode.HardAppoint, FutureStatusCode = EntryStatusCode.HardAppoint });
            Assert.Equal("17", daybatch.GetActiveEntries().Single().PrimaryKey);

            // Only the first of the four flags is set; the call must report success and leave no
            // active entries.
            Assert.True(daybatch.ClearInstrumentData(true, false, false, false));
            Assert.Empty(daybatch.GetActiveEntries());
        }

        [Fact]
        public void ChangedTreatmentOfAnExistingSpecificationIsSent()
        {
            var instrumentId = Guid.NewGuid();
            var specification = new Spec.CatiSpecification();
            specification.SurveyTreatments.Add(new Spec.SurveyTreatment(Spec.Enums.Treatment.Questionnaire) { InstrumentId = instrumentId });
            var comparer = new SpecificationComparer();

            var same = new List<Spec.SurveyTreatment> { new Spec.SurveyTreatment(Spec.Enums.Treatment.Questionnaire) { InstrumentId = instrumentId } };
            // An unchanged treatment for the same instrument gives null, meaning there is nothing
            // to send.
            Assert.Null(comparer.GetSetSurveyTreatments((Spec.ICatiSpecification)specification, same));
            var changed = new List<Spec.SurveyTreatment> { new Spec.SurveyTreatment(Spec.Enums.Treatment.Appointment) { InstrumentId = instrumentId } };
            // Only the changed treatment comes back, with its treatment given as text.
            Assert.Equal("Appointment", comparer.GetSetSurveyTreatments((Spec.ICatiSpecification)specification, changed).Single().Treatment);
        }

        [Fact]
        public void SpecificationFromTheContractIsStoredAsXmlAndSentBack()
        {
            // AutoMapper's static Mapper needs the CATI maps registered before the Map calls
            // below.
            CatiMappingConfig.Config();
            var sent = new Contract.CatiSpecification201606
            {
                DaybatchParameters = new Contract.DaybatchParameters { DaybatchSize = 40, MaxNumberOfCalls = 6 },
                SurveyDaysCollection = new Contract.SurveyDaysCollection { SurveyDays = new List<Contract.SurveyDay> { new Contract.SurveyDay { Date = Today, Active = true } } }
            };
            var specification = Mapper.Map<Contract.CatiSpecification201606, Spec.CatiSpecification>(sent);
            // The contract's survey day is a plain Julian number, while the mapped specification
            // holds a date object exposing that number as JulianNumber.
            Assert.Equal(Today, specification.SurveyDaysCollection.SurveyDays.Single().Date.JulianNumber);

            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bcs");
            // The round trip goes contract to specification to XML file and back, so each asserted
            // value must survive both mappings and the serializer.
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
            // Writing leaves the MemoryStream positioned at its end, so the reader below gets a
            // new stream over a copy of the bytes, starting at the beginning.
            register.SaveToStream(stream);

            var read = new Register("");
            read.LoadFromStream(new MemoryStream(stream.ToArray()));
            // Appointments was written after Daybatch, yet comes back first: key names are
            // returned sorted.
            Assert.Equal(new[] { "Appointments", "Daybatch" }, read.GetKeyNames("\\Survey"));
            Assert.True(read.OpenKey("\\Survey\\Daybatch", false));
            Assert.Equal(40, read.ReadInteger("Size"));
            Assert.Equal("second", read.ReadString("Name"));
            // Opening a key that was never written, with create set to false, fails instead of
            // adding it.
            Assert.False(read.OpenKey("\\Survey\\Treatments", false));
        }

        [Fact]
        public void Version4SpecificationFileIsImportedWithItsTimesRescaled()
        {
            // Builds a version 4 specification as a registry saved to a .bts file, the form the
            // import below reads.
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
            // A path without a leading backslash is opened below the current key, so this slice
            // belongs to set 1 with code EV.
            register.OpenKey("Slices\\1", true);
            register.WriteString("Days", "0111110");
            register.WriteInteger("StartTime", 217);
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bts");
            using (var file = File.Create(fileName))
            {
                register.SaveToStream(file);
            }

            // The import is expected to rescale the stored times: 541 comes back as 2701 and 217
            // as 1081, while plain values such as the description and daybatch size pass through
            // unchanged.
            var specification = CatiSpecificationHelper.GetCatiSpecification(fileName);
            Assert.Equal("Labour force", specification.SurveyDescription);
            Assert.Equal(30, specification.DaybatchParameters.DaybatchSize);
            Assert.Equal(2701, specification.TimeZoneCollection.DoNotCallAfter);
            // The encrypted grace value is ignored, so the import keeps the default of a new
            // TimeZoneCollection.
            Assert.Equal(new Spec.TimeZoneCollection().AppointmentGrace, specification.TimeZoneCollection.AppointmentGrace);
            // The expected order follows the key numbers 2 then 10, not the text order in which
            // "10" sorts before "2".
            Assert.Equal(new[] { "SoftAppointment", "HardAppointment" }, specification.SchedulerParameters.Select(p => p.Name));
            var slice = specification.TimeSliceCollection.GetTimeSliceSet("EV").Slices.Single();
            Assert.Equal(1081, slice.StartTime);
            // The five '1' characters in the Days string give five weekdays.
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
            // Marks "17" as being treated by anna and stores it; "18" stays at its default status.
            daybatch.UpdateDaybatchRecord(entry, true);

            var specification = new Spec.CatiSpecification();
            specification.SurveyTreatments.Add(new Spec.SurveyTreatment(Spec.Enums.Treatment.Questionnaire) { InstrumentId = instrumentId });
            // Asks only for the ActivePrimaryKeys part of the summary; the specification gives the
            // instrument its questionnaire treatment.
            var summary = new ManagementInfo(specification, daybatch).GetSummaryInfo(true, "ActivePrimaryKeys");
            Assert.Equal("anna", summary.ActivePrimaryKeys.Single(k => k.Key == "17").Value);
            // Only the case issued to an interviewer is listed, paired with that interviewer's
            // name.
            Assert.Single(summary.ActivePrimaryKeys);
            // Converting to the 201606 contract keeps one summary item.
            Assert.Single(SummaryInfo.Convert201606(summary).SummaryInfo);
        }

        [Fact]
        public void SpecificationOfAnInstrumentIsReadFromItsFileAndAnInstrumentWithoutOneIsRefused()
        {
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bcs");
            var written = new Spec.CatiSpecification();
            written.DaybatchParameters.DaybatchSize = 25;
            SpecificationXmlSerializer.SerializeXmlFile(fileName, written);
            // A new instrument id each run keeps this test clear of anything the singleton cache
            // already holds.
            var config = new InstrumentConfiguration { InstrumentId = Guid.NewGuid().ToString(), CatiSpecificationFileName = fileName };

            var specification = (Spec.CatiSpecification)CatiSpecificationCache.Instance.GetSpecification(config);
            Assert.Equal(25, specification.DaybatchParameters.DaybatchSize);
            // A second request for the same configuration returns the very same object, so the
            // file is read once and then served from the cache.
            Assert.Same(specification, CatiSpecificationCache.Instance.GetSpecification(config));

            var notCati = new InstrumentConfiguration { InstrumentId = Guid.NewGuid().ToString(), CatiSpecificationFileName = "" };
            // An instrument with no CATI specification file name is refused with the
            // NoCatiInstrument error code.
            Assert.Equal(CatiException.NoCatiInstrument, Assert.Throws<CatiException>(() => CatiSpecificationCache.Instance.GetSpecification(notCati)).ErrorCode);
        }
    

        [Fact]
        public void AppointmentDueNowIsScheduledAndSelectedForTheInterviewer()
        {
            var daybatch = NewDaybatchFile(Guid.NewGuid());
            daybatch.CreateFile(Today, false);
            // One current time with Unspecified kind is used for both the entries' start and end
            // times and the scheduler, so all of them are compared on the same footing.
            var now = new DateTime(DateTime.Now.Ticks, DateTimeKind.Unspecified);
            // "21" became due a minute ago; "22" is due in 30 minutes; both end an hour from now.
            daybatch.AddDaybatchRecord(new DaybatchFileEntry { PrimaryKey = "21", StatusCode = EntryStatusCode.NewAppointmentForToday, FutureStatusCode = EntryStatusCode.HardAppoint, StartTime = now.AddMinutes(-1), EndTime = now.AddHours(1) });
            daybatch.AddDaybatchRecord(new DaybatchFileEntry { PrimaryKey = "22", StatusCode = EntryStatusCode.NewAppointmentForToday, FutureStatusCode = EntryStatusCode.HardAppoint, StartTime = now.AddMinutes(30), EndTime = now.AddHours(1) });
            // The security stub answers only GetUser201606, returning a user with the requested
            // name and no claims, which is all the identity provider needs here.
            var security = (ISecurityManagementService)ServiceStub.For<ISecurityManagementService>(new Dictionary<string, Func<object[], object>>
            {
                { "GetUser201606", args => new User201606 { Name = (string)args[0], Claims = new IdentityClaim[0] } }
            });
            var specification = new Spec.CatiSpecification();
            // The scheduler reads its parameters from the specification, so they are initialised
            // before it is built.
            specification.InitSchedulerParameters();
            var scheduler = new DaybatchScheduler(daybatch, specification, null, new CatiIdentityProvider(security, false), now);

            // Each entry is scheduled, then written back so the daybatch file holds the new status
            // that the asserts and Select read.
            foreach (var entry in daybatch.GetEntries())
            {
                scheduler.ScheduleDaybatchEntry(entry);
                daybatch.UpdateDaybatchRecord(entry, true);
            }
            Assert.Equal(EntryStatusCode.HardAppoint, daybatch.GetEntry("21").StatusCode);
            Assert.Equal(EntryStatusCode.NotActive, daybatch.GetEntry("22").StatusCode); // waits for its start time
            string selectionPath;
            // Select returns the due appointment to anna; the out path it reports is not checked.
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

            // Only instrumentId is registered by QueryDialHistory, so the row for the other
            // instrument must be left out.
            var response = QueryDialHistory(daybatch, instrumentId, new Contract.Actions.QuerySettings { TableName = "DialHistory" });
            Assert.Equal("17", response.Table.Rows.Cast<System.Data.DataRow>().Single()["PrimaryKeyValue"]);
            Assert.Equal(1, response.TotalRecords);
        }

        [Fact]
        public void UtcTimeWithoutASourceZoneIsConvertedToServiceTime()
        {
            var helper = new TimeZoneHelper { CatiServiceTimeZone = TimeZoneInfo.CreateCustomTimeZone("Plus2", TimeSpan.FromHours(2), "Plus2", "Plus2") };
            // 10:00 UTC in a zone two hours ahead reads 12:00 when no source zone is given.
            Assert.Equal(12, helper.ConvertToCatiTime(new DateTime(2020, 1, 1, 10, 0, 0, DateTimeKind.Utc), "").Hour);
        }

        [Theory]
        [InlineData("Interviewer = 'O'Brien'", null, "17")] // a name with an apostrophe
        [InlineData(null, "Interviewer = 'anna'", "18")]    // one OR filter alone
        public void DialHistoryQueryKeepsTheRowsItsFilterNames(string andFilter, string orFilter, string primaryKey)
        {
            var instrumentId = Guid.NewGuid();
            var daybatch = NewDaybatchFile(instrumentId);
            daybatch.CreateFile(Today, false);
            daybatch.AddDialHistoryRecord(instrumentId, "17", 1, 1, 0, "O'Brien", "Busy", "UTC");
            daybatch.AddDialHistoryRecord(instrumentId, "18", 1, 1, 0, "anna", "Busy", "UTC");

            var response = QueryDialHistory(daybatch, instrumentId, new Contract.Actions.QuerySettings
            {
                TableName = "DialHistory", AndFilters = andFilter == null ? null : new[] { andFilter }, OrFilters = orFilter == null ? null : new[] { orFilter }
            });
            // The error message is passed along so a failing filter shows why it failed.
            Assert.True(response.Result.IsSucceeded, response.Result.ErrorMessage);
            Assert.Equal(primaryKey, response.Table.Rows.Cast<System.Data.DataRow>().Single()["PrimaryKeyValue"]);
        }

        /// <summary>
        /// Runs the dial history query over the given daybatch file for an instrument registered
        /// just for this call, then removes the registration even if the query throws.
        /// </summary>
        static Contract.QueryResponse201606 QueryDialHistory(DaybatchFile daybatch, Guid instrumentId, Contract.Actions.QuerySettings settings)
        {
            // The configuration database lives in the deploy folder, which must exist before
            // ConfigurationLogic writes to it.
            Directory.CreateDirectory(new ConfigurationFileReader(typeof(ConfigurationLogic).Assembly).GetAppSettingsValue("DeployFolder"));
            var configuration = new ConfigurationLogic();
            // The query only lists dials of instruments configured with case management in the
            // daybatch, so the instrument is registered with that mode.
            configuration.SetInstrumentConfiguration(new InstrumentConfiguration
            {
                InstrumentName = "Dials", InstrumentId = instrumentId.ToString(), ServerParkName = "Park", SurveyRoot = "Surveys/Dials",
                MetaFileName = "Dials.bmix", DataFileName = "Dials.bdix", ResourceFileName = "Dials.blrd", InitialLayoutSetGroupName = "Default",
                CaseManagementMode = CaseManagementMode.InDaybatch
            });
            try
            {
                // CatiActionCreator builds this (internal) action for a SelectDialHistoryQuery; made here over this test's own daybatch file
                var type = typeof(ICatiActionCreator).Assembly.GetType("PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.QueryResponseDoActions.DoSelectDialHistoryQueryResponseAction");
                // The constructor is not public, hence the nonPublic flag; the properties below
                // stand in for what CatiActionCreator would set.
                var doAction = (IDoAction<Contract.IQueryResponse>)Activator.CreateInstance(type, true);
                type.GetProperty("Action").SetValue(doAction, new Contract.Actions.SelectDialHistoryQueryResponseAction201606 { Settings = settings });
                type.GetProperty("DaybatchFile").SetValue(doAction, daybatch);
                var response = new Contract.QueryResponse201606();
                doAction.ExecuteAction(response);
                return response;
            }
            finally
            {
                // Keeps this instrument out of the configuration database seen by later tests.
                configuration.DeleteInstrumentConfiguration(instrumentId.ToString());
            }
        }
    }
}
