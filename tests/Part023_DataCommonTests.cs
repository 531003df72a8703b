/*
 * Exercises the data common helpers: the connection string builder's typed properties and
 * defaults, and the choice of an interface file for a data file. It also covers binary and XML
 * serialization round trips, and the object cloner. Survey and Contact are test types. Only
 * Contact carries DeepCopy, and the clone test expects a Survey's Contact owner to be a new object
 * in the clone.
 */
using System;
using System.IO;
using PritaNor.Blaise.Data.Common;
using Xunit;

namespace PritaNor.Blaise.Tests.Data.Common
{
    [Serializable]
    public class Survey
    {
        public string Name { get; set; }
        public int Waves { get; set; }
        public Contact Owner { get; set; }
    }

    [Serializable, DeepCopy]
    public class Contact
    {
        public string Mail { get; set; }
    }

    public class Part023_DataCommonTests
    {
        [Fact]
        public void ConnectionStringBuilderReadsTypedValuesAndDefaults()
        {
            // Flags are written as yes/no and the sync mode as an enum name. ObjectPoolSize and
            // TrailingSpaces are absent from the string, so the assertions below show their
            // defaults of 50 and true.
            var csb = new BlaiseConnectionStringBuilder("Data Source=s.bdbx;Synchronous=Full;KeepConnectionOpen=no;Read Only=yes");

            Assert.Equal("s.bdbx", csb.DataSource);
            Assert.Equal(SynchronizationModes.Full, csb.Synchronous);
            Assert.False(csb.KeepConnectionOpen);
            Assert.True(csb.ReadOnly);
            Assert.Equal(50, csb.ObjectPoolSize);
            Assert.True(csb.TrailingSpaces);
            csb.TextFileFormat = TextFileFormat.FixedColumnWidths;
            // Setting TextFileFormat changes ConnectionString, and parsing that string again gives
            // the same format back.
            Assert.Equal(TextFileFormat.FixedColumnWidths, new BlaiseConnectionStringBuilder(csb.ConnectionString).TextFileFormat);
        }

        /// <summary>
        /// A .bdix file, or a .bdbx with s.bdix beside it, gives a lower-case "data source=" string
        /// pointing at s.bdix. A .bdbx with no .bdix beside it, or a .txt file, gives null.
        /// </summary>
        [Theory]
        [InlineData("s.bdix", true, "s.bdix")]
        [InlineData("s.bdbx", true, "s.bdix")]
        [InlineData("s.bdbx", false, null)]
        [InlineData("s.txt", true, null)]
        public void ConnectionStringForDataFileUsesTheInterfaceFileOfADatabase(string file, bool withBdix, string expected)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            if (withBdix)
                File.WriteAllText(Path.Combine(dir, "s.bdix"), "");

            string result = BlaiseConnectionStringBuilder.CreateConnectionStringForDataFile(Path.Combine(dir, file));

            Assert.Equal(expected == null ? null : "data source=" + Path.Combine(dir, expected), result);
            Directory.Delete(dir, true);
        }

        [Theory]
        [InlineData(Serialization.SerializationFormatEnum.Binary)]
        [InlineData(Serialization.SerializationFormatEnum.Xml)]
        public void SerializeAndDeserializeRoundTrip(Serialization.SerializationFormatEnum format)
        {
            var stream = new MemoryStream();
            Serialization.Serialize(new Survey { Name = "LFS", Waves = 4, Owner = new Contact { Mail = "a@b" } }, stream, format);
            // Rewinds the stream so Deserialize reads from the start of what Serialize wrote.
            stream.Position = 0;

            var copy = (Survey)Serialization.Deserialize(typeof(Survey), stream, format);

            Assert.Equal("LFS", copy.Name);
            Assert.Equal(4, copy.Waves);
            Assert.Equal("a@b", copy.Owner.Mail);
        }

        [Fact]
        public void ObjectClonerCopiesDeepCopyPropertiesAsNewObjects()
        {
            var survey = new Survey { Name = "LFS", Owner = new Contact { Mail = "a@b" } };

            var clone = (Survey)new ObjectCloner().Clone(survey);

            Assert.Equal("LFS", clone.Name);
            Assert.Equal("a@b", clone.Owner.Mail);
            Assert.NotSame(survey.Owner, clone.Owner);
            // SetProperty takes the value as text and stores it in the int property, returning
            // true once it is set.
            Assert.True(Serialization.SetProperty(clone, "Waves", "7"));
            Assert.Equal(7, clone.Waves);
        }
    }
}
