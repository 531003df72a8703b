using System;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.ClientLogicDirect;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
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

            logic.GetMediaAsync(new MediaRequest { InstrumentId = id, LanguageId = "NLD", ResourceSetName = "", MediaItems = new[] { new MediaItem { Id = "Logo", MediumType = MediumType.Image } } }, "state");

            Assert.Null(completed.Error);
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, completed.MediaDictionary["Logo"].Data);
        }
    }
}
