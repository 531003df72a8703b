/*
 * Tests AuditTrailLogic on instruments registered in the runtime configuration. Events are added
 * per instrument and session, and Flush is called before anything is read. They are then read back
 * by session, by case key value or through time conditions, and sessions are looked up by key and
 * deleted. Each call to Instrument registers a new id, which the service tests reuse, so each test
 * works on instruments of its own.
 */
using System;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Runtime.AuditTrail.BusinessLogic;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
using PritaNor.Blaise.Shared.Util;
using Xunit;

namespace PritaNor.Blaise.Tests.AuditTrail
{
    public class Part058_AuditTrailLogicTests
    {
        /// <summary>
        /// Nine o'clock today. Write uses the hour of each time stamp as the event content, so
        /// results compare as hour strings such as "9" and "10".
        /// </summary>
        static readonly DateTime Nine = DateTime.Today.AddHours(9);

        /// <summary>
        /// A survey in the runtime configuration without its own audit-trail file, so its events
        /// go to AuditTrailData.db in the application root.
        /// </summary>
        internal static Guid Instrument()
        {
            Directory.CreateDirectory(ServerConfigBase.Instance.GetAppRootFolder());
            var id = Guid.NewGuid();
            new ConfigurationLogic().SetInstrumentConfiguration(new InstrumentConfiguration
            {
                InstrumentName = "Census", InstrumentId = id.ToString(), ServerParkName = "Park", SurveyRoot = "Surveys/Census",
                MetaFileName = "Census.bmix", DataFileName = "Census.bdix", ResourceFileName = "Census.blrd",
                InitialLayoutSetGroupName = "Default", StartPageFileName = "Start.html"
            });
            return id;
        }

        static void Write(AuditTrailLogic logic, Guid instrument, Guid session, params DateTime[] times)
        {
            logic.AddEvents(new EventInfoCollection
            {
                InstrumentId = instrument, SessionId = session,
                Events = times.Select(t => new EventInfo { TimeStamp = t, Content = t.Hour.ToString() }).ToArray()
            });
            // The tests read events only after this static Flush, so every write ends with it.
            AuditTrailLogic.Flush();
        }

        [Fact]
        public void EventsOfASessionAreWrittenAndReadBackByTheirCaseKey()
        {
            Guid instrument = Instrument(), session = Guid.NewGuid();
            var logic = new AuditTrailLogic();

            logic.SpecifyKeyValue(instrument, session, "1001");
            // The third event is dated 2001, and GetSessionEvents with a null condition returns
            // only the two events from today, "9" and "10".
            Write(logic, instrument, session, Nine, Nine.AddHours(1), new DateTime(2001, 1, 1, 12, 0, 0));

            Assert.Equal(new[] { "9", "10" }, logic.GetSessionEvents(instrument, session, null).Select(e => e.Content));
            Assert.Equal(new[] { session }, logic.GetSessionIdsByKeyValue(instrument, "1001"));

            // Deleting the session's events also removes its key value, so GetKeyValues is empty
            // afterwards.
            logic.DeleteSessionEvents(instrument, session);
            Assert.Empty(logic.GetSessionEvents(instrument, session, null));
            Assert.Empty(logic.GetKeyValues(instrument));
        }

        [Theory]
        [InlineData("after 9", "10 11")]
        [InlineData("before 10 or after 10", "9 11")]
        [InlineData("not from 10 to 11", "9")]
        public void TimeFiltersSelectEventsOfTheInstrument(string filter, string hours)
        {
            Guid instrument = Instrument(), session = Guid.NewGuid();
            var logic = new AuditTrailLogic();
            // The same session id and hours are also written under a second instrument, so the
            // filters must keep to the instrument they are asked about.
            Write(logic, instrument, session, Nine, Nine.AddHours(1), Nine.AddHours(2));
            Write(logic, Instrument(), session, Nine, Nine.AddHours(1), Nine.AddHours(2));
            // "after 9" keeps 10 and 11. "before 10 or after 10" keeps 9 and 11 and drops 10
            // itself. "not from 10 to 11" negates a range that includes both ends, so only 9
            // remains.
            Func<CompareOperator, int, Condition> at = (op, hour) => new SimpleCondition { CompareOperator = op, TimeStamp = DateTime.Today.AddHours(hour) };
            Condition condition =
                filter == "after 9" ? at(CompareOperator.Greater, 9) :
                filter == "before 10 or after 10" ? new OrCondition { FirstArgument = at(CompareOperator.Less, 10), SecondArgument = at(CompareOperator.Greater, 10) } :
                (Condition)new NotCondition { Argument = new AndCondition { FirstArgument = at(CompareOperator.GreaterEqual, 10), SecondArgument = at(CompareOperator.LessEqual, 11) } };

            // Guid.Empty is passed as the session together with a condition, and the result still
            // holds only this instrument's events. GetSessionIds lists the one session with a
            // match.
            Assert.Equal(hours, string.Join(" ", logic.GetSessionEvents(instrument, Guid.Empty, condition).Select(e => e.Content)));
            Assert.Equal(new[] { session }, logic.GetSessionIds(instrument, condition));
        }
    }
}
