/*
 * Covers the data value types. ValueFactory creates each kind, and the XML and untyped text forms
 * read back what they write. Assign parses text and converts between kinds, Equals compares across
 * kinds, and the tests also cover set handling, range checks against a value type, DataContract
 * serialization and the type converter. Each value carries an AnswerStatus that starts at Empty
 * and moves to Response, or to SpecialAnswer, as it receives content.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using Xunit;
using ValueConvert = PritaNor.Blaise.Data.DataValues.Convert;

namespace PritaNor.Blaise.Tests
{
    public class Part026_DataValuesTests
    {
        [Theory]
        [InlineData(DataType.Integer, typeof(IIntegerValue))]
        [InlineData(DataType.Real, typeof(IRealValue))]
        [InlineData(DataType.String, typeof(IStringValue))]
        [InlineData(DataType.Date, typeof(IDateValue))]
        [InlineData(DataType.Time, typeof(ITimeValue))]
        [InlineData(DataType.Enumeration, typeof(IEnumerationValue))]
        [InlineData(DataType.Set, typeof(ISetValue))]
        [InlineData(DataType.Classification, typeof(IClassificationValue))]
        public void CreateValue_GivesAnEmptyValueOfEachKind(DataType dataType, Type expected)
        {
            DataValue value = ValueFactory.CreateValue(dataType);

            Assert.IsAssignableFrom(expected, value);
            Assert.Equal(dataType, value.DataType);
            Assert.Equal(AnswerStatus.Empty, value.AnswerStatus);
        }

        [Fact]
        public void CreateSpecialAnswerValue_KeepsItsAnswer()
        {
            var value = ValueFactory.CreateSpecialAnswerValue("Refusal");
            // Setting SpecialAnswer after creation leaves the answer given to the factory,
            // "Refusal", in place.
            value.SpecialAnswer = "DontKnow";

            Assert.Equal(AnswerStatus.SpecialAnswer, value.AnswerStatus);
            Assert.Equal("Refusal", value.SpecialAnswer);
            // A combined flag such as Integer | Real names no single kind, so the factory returns
            // null.
            Assert.Null(ValueFactory.CreateValue(DataType.Integer | DataType.Real));
        }

        /// <summary>
        /// In the XML form a set joins its members with "-" in insertion order ("3-1"), a
        /// classification is a dotted code, and a string has no quotes around it.
        /// </summary>
        [Theory]
        [InlineData(DataType.Integer, "12")]
        [InlineData(DataType.Real, "3.5")]
        [InlineData(DataType.String, "a'b")]
        [InlineData(DataType.Enumeration, "2")]
        [InlineData(DataType.Set, "3-1")]
        [InlineData(DataType.Classification, "1.2")]
        public void Xml_ReadsBackWhatItWrites(DataType dataType, string xml)
        {
            var value = ValueFactory.CreateValue(dataType);
            ValueConvert.SetXmlValue(value, xml);

            Assert.Equal(AnswerStatus.Response, value.AnswerStatus);
            Assert.Equal(xml, ValueConvert.ToXml(value));
        }

        [Fact]
        public void Xml_KeepsDateAndTime()
        {
            var date = new DateValue(new DateTime(2020, 3, 5, 14, 0, 0));
            var time = new TimeValue(new DateTime(2020, 3, 5, 9, 5, 30));
            var readDate = ValueFactory.CreateValue(DataType.Date);
            var readTime = ValueFactory.CreateValue(DataType.Time);

            ValueConvert.SetXmlValue(readDate, ValueConvert.ToXml(date));
            ValueConvert.SetXmlValue(readTime, ValueConvert.ToXml(time));

            Assert.Equal(new DateTime(2020, 3, 5), ((IDateValue)readDate).Value);
            // A date keeps only its date part and a time only its time part; the time comes back
            // on DateTime's first day.
            Assert.Equal(new DateTime(1, 1, 1, 9, 5, 30), ((ITimeValue)readTime).Value);
        }

        /// <summary>
        /// Untyped strings are wrapped in single quotes, and a quote or backslash inside them is
        /// escaped with a backslash. Dates use dashes without leading zeros, and times include
        /// seconds. A special answer such as DontKnow is kept by name even in an integer value.
        /// </summary>
        [Theory]
        [InlineData(DataType.Integer, "-12")]
        [InlineData(DataType.Real, "3.25")]
        [InlineData(DataType.String, @"'it\'s a \\ b'")]
        [InlineData(DataType.String, @"'ends in \\'")]
        [InlineData(DataType.Date, "5-3-2020")]
        [InlineData(DataType.Time, "9:05:00")]
        [InlineData(DataType.Enumeration, "2")]
        [InlineData(DataType.Set, "1-3")]
        [InlineData(DataType.Classification, "1.2")]
        [InlineData(DataType.Integer, "DontKnow")]
        public void Untyped_ReadsBackWhatItWrites(DataType dataType, string untyped)
        {
            var value = ValueFactory.CreateValue(dataType);
            ValueConvert.SetUntypedValue(value, untyped);

            Assert.Equal(untyped, ValueConvert.ToUntypedString(value));
        }

        /// <summary>
        /// Assign accepts looser text. An eight-digit date or a time without seconds is parsed into
        /// the usual form, and a real given to an integer is rounded ("2.5" gives "3"). For a
        /// string, "Empty" clears the value, while "Refusal" comes back unchanged.
        /// </summary>
        [Theory]
        [InlineData(DataType.Date, "05032020", "5-3-2020")]
        [InlineData(DataType.Time, "9:05", "9:05:00")]
        [InlineData(DataType.Integer, "2.5", "3")]
        [InlineData(DataType.String, "Refusal", "Refusal")]
        [InlineData(DataType.String, "Empty", "")]
        public void Assign_ParsesOtherUntypedForms(DataType dataType, string untyped, string expected)
        {
            var value = ValueFactory.CreateValue(dataType);
            value.Assign(untyped);

            Assert.Equal(expected, ValueConvert.ToUntypedString(value));
        }

        [Fact]
        public void Equals_ComparesAcrossNumberKinds()
        {
            // Integers, reals and enumerations compare by numeric value in either direction. A
            // string never equals a number, even when it has the same digits.
            Assert.True(new IntegerValue(2).Equals(new RealValue(2.0m)));
            Assert.True(new RealValue(2m).Equals(new IntegerValue(2)));
            Assert.True(new IntegerValue(2).Equals(new EnumerationValue(2)));
            Assert.True(new EnumerationValue(2).Equals(new IntegerValue(2)));
            Assert.False(new IntegerValue(2).Equals(new RealValue(2.5m)));
            Assert.False(new StringValue("2").Equals(new IntegerValue(2)));
            // Classification codes compare without regard to case. Sets also compare member order,
            // so {1,2} differs from {2,1}.
            Assert.True(new ClassificationValue("A.1").Equals(new ClassificationValue("a.1")));
            Assert.True(new SetValue(new[] { 1, 2 }).Equals(new SetValue(new[] { 1, 2 })));
            Assert.False(new SetValue(new[] { 1, 2 }).Equals(new SetValue(new[] { 2, 1 })));
        }

        [Fact]
        public void Assign_ConvertsBetweenKindsOrThrows()
        {
            var integer = new IntegerValue();
            integer.Assign(new RealValue(3.5m));
            var date = new DateValue();
            // An integer assigned to a date counts whole days from DateTime's first day, so 31
            // lands on the first day of the next month. For a time it counts seconds, so 90 gives
            // 0:01:30.
            date.Assign(new IntegerValue(31));
            var time = new TimeValue();
            time.Assign(new IntegerValue(90));

            // A real assigned to an integer rounds halves up, so 3.5 gives 4.
            Assert.Equal(4m, integer.Value);
            Assert.Equal(new DateTime(1, 2, 1), date.Value);
            Assert.Equal(new DateTime(1, 1, 1, 0, 1, 30), time.Value);
            Assert.Throws<ArgumentOutOfRangeException>(() => integer.Assign(new StringValue("x")));
            // ToInt throws for 2147483647.5, just above int.MaxValue, instead of returning a
            // clipped int.
            Assert.Throws<ArgumentOutOfRangeException>(() => ValueConvert.ToInt(2147483647.5m));
        }

        [Fact]
        public void SetValue_AddsOnceAndClearsWhenEmptied()
        {
            // Add keeps insertion order and ignores a member that is already present. Remove
            // returns false for a missing member, and removing the last member puts the status
            // back to Empty.
            var set = new SetValue();
            set.Add(3);
            set.Add(1);
            set.Add(3);
            Assert.Equal(new[] { 3, 1 }, set.Value);

            Assert.True(set.Remove(3));
            Assert.True(set.Remove(1));
            Assert.False(set.Remove(1));
            Assert.Equal(AnswerStatus.Empty, set.AnswerStatus);
        }

        [Fact]
        public void IsOutOfRange_ChecksTheValueType()
        {
            var type = new IntegerType();
            // The value is built on this type, so the type's range decides IsOutOfRange: 11 lies
            // above the maximum of 10.
            type.Ranges.Add(new NumberRange { MinValue = new RangeLimit(1), MaxValue = new RangeLimit(10) });
            var value = new IntegerValue(type);

            Assert.False(value.IsOutOfRange);
            value.Value = 11;
            Assert.True(value.IsOutOfRange);
        }

        [Fact]
        public void DataContract_KeepsKindValueAndStatus()
        {
            // A serializer declared for the base DataValue type reads back an EnumerationValue
            // with both its value and its Response status.
            var serializer = new DataContractSerializer(typeof(DataValue));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, new EnumerationValue(4));
            stream.Position = 0;

            var read = (IEnumerationValue)serializer.ReadObject(stream);

            Assert.Equal(AnswerStatus.Response, read.AnswerStatus);
            Assert.Equal(4, read.Value);
        }

        [Fact]
        public void TypeConverter_MakesValuesFromDatesAndTimes()
        {
            // The converter found for IDataValue turns a Date into a date value and a Time into a
            // time value. The time drops its date part, as it does in the XML form.
            var converter = TypeDescriptor.GetConverter(typeof(IDataValue));

            var date = (IDateValue)converter.ConvertFrom(new Date(new DateTime(2020, 3, 5)));
            var time = (ITimeValue)converter.ConvertFrom(new Time(new DateTime(2020, 3, 5, 9, 5, 0)));

            Assert.Equal(new DateTime(2020, 3, 5), date.Value);
            Assert.Equal(new DateTime(1, 1, 1, 9, 5, 0), time.Value);
        }
    }
}
