/*
 * Exercises the update record from the rules engine data factory: typed fields set from untyped
 * text, and their round trip through the fields' own XML serialization into a second record. It
 * also covers how suppression works on checks. The assertions fix which text forms each data type
 * accepts and what a record reports about holding data.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.RulesEngine;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part108_RulesEngineTests
    {
        /// <summary>
        /// The XML declaration is left out, and the text is read only after the writer is disposed,
        /// so everything written has been flushed.
        /// </summary>
        private static string Write(IXmlSerializable item)
        {
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                item.WriteXml(writer);
            return text.ToString();
        }

        [Fact]
        public void UpdateRecord_FieldsSetFromUntypedTextTravelAsXml()
        {
            IUpdateRecord record = DataFactory.CreateUpdateRecord();
            // A new record holds no data; after values are set, ContainsData is true and the form
            // status is RouteNotCompleted.
            Assert.False(record.ContainsData);
            record.Fields.Add("Age", DataType.Integer);
            record.Fields.Add("Born", DataType.Date);
            record.Fields.Add("Income", DataType.Real);
            record.Fields.Add("Hobbies", DataType.Set);
            record.Fields.Add("Name", DataType.String);
            record.Fields.SetUntypedValue("Age", "42");
            // Dates are read day first: "5-3-1980" becomes 5 March 1980. A set takes
            // dash-separated codes, so "1-3" gives {1, 3}, and "DontKnow" on a string field
            // becomes a special answer rather than text.
            record.Fields.SetUntypedValue("Born", "5-3-1980");
            record.Fields.SetUntypedValue("Income", "1234.5");
            record.Fields.SetUntypedValue("Hobbies", "1-3");
            record.Fields.SetUntypedValue("Name", "DontKnow");
            Assert.True(record.ContainsData);
            Assert.Equal(FormStatus.RouteNotCompleted, record.FormStatus);

            string xml = Write((IXmlSerializable)record.Fields);
            IUpdateRecord read = DataFactory.CreateUpdateRecord();
            using (var reader = XmlReader.Create(new StringReader(xml)))
                ((IXmlSerializable)read.Fields).ReadXml(reader);

            var fields = read.Fields.ToDictionary(f => f.Name, f => f.Value);
            Assert.Equal(42m, ((IDataValue<decimal>)fields["Age"]).Value);
            Assert.Equal(new DateTime(1980, 3, 5), ((IDataValue<DateTime>)fields["Born"]).Value);
            Assert.Equal(1234.5m, ((IDataValue<decimal>)fields["Income"]).Value);
            Assert.Equal(new[] { 1, 3 }, ((IDataValue<int[]>)fields["Hobbies"]).Value);
            Assert.Equal(AnswerStatus.SpecialAnswer, fields["Name"].AnswerStatus);
            Assert.Equal("DontKnow", fields["Name"].SpecialAnswer);
            // Setting a field that was never added throws ArgumentException.
            Assert.Throws<ArgumentException>(() => record.Fields.SetUntypedValue("Nobody", "1"));
        }

        [Theory]
        [InlineData(CheckKind.Signal, false, true)]
        [InlineData(CheckKind.Signal, true, false)]
        [InlineData(CheckKind.Check, false, false)]
        public void SuppressedCheck_CountsOnlyForAFailingSignal(CheckKind kind, bool value, bool suppressed)
        {
            IUpdateRecord record = DataFactory.CreateUpdateRecord();
            // Per the cases above, suppression sticks only for a Signal added with value false; a
            // Signal with value true and a Check both read back as not suppressed.
            ICheckData check = record.Checks.Add("Check1", kind, value);
            check.Value.IsSuppressed = true;

            Assert.Equal(suppressed, check.Value.IsSuppressed);
            // Adding a check alone is enough for the record to contain data.
            Assert.True(record.ContainsData);
            // A check added by name alone reads back as suppressed.
            Assert.True(record.Checks.Add("Check2").Value.IsSuppressed);
        }
    }
}
