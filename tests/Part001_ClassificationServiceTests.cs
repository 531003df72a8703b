/*
 * Checks that the classification service returns the child items of a code, with their text in the
 * state's language, for an instrument deployed into a temporary folder that each test gets for
 * itself.
 */
using System;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Runtime.Classification.ServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part001_ClassificationServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder; Dispose
        /// deletes it with everything in it.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part001_ClassificationServiceTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        [Fact]
        public void GivesTheChildItemsOfACodeWithTheirTextInTheLanguageOfTheState()
        {
            byte[] preparedMeta;
            Guid id = Part100_InstrumentDefinitionServiceTests.DeployInstrument(_dir, out preparedMeta);

            // Single fails the test unless code 12 of TOccupation has exactly one child.
            ClassificationItem child = new ClassificationService().GetChildItems(new ClassificationState { InstrumentId = id, InstrumentName = "Survey", LanguageName = "ENG" }, "TOccupation", "12", null).Single();

            Assert.Equal("12.1", child.Code);
            Assert.Equal("Teacher", child.Header);
        }
    }
}
