/*
 * Checks the meta value types: their factory, text conversion, validation, derived limits and XML
 * forms. ValueTypeFactory maps a single DataType value to a type object. Each type converts
 * between stored text and a value, and IsValid and GetValidationResult apply ranges, categories
 * and set rules. Number types derive their minimum and maximum from MaxLength and Decimals.
 * XmlConvert and XmlSerializer cover the written form of enum kinds and of whole types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.ValueTypes;
using Xunit;
using MetaValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;
using ValueTypesXmlConvert = PritaNor.Blaise.Meta.ValueTypes.XmlConvert;

namespace PritaNor.Blaise.Tests
{
    public class Part056_ValueTypesTests
    {
        [Theory]
        [InlineData(DataType.Integer, typeof(IIntegerType))]
        [InlineData(DataType.Real, typeof(IRealType))]
        [InlineData(DataType.String, typeof(IStringType))]
        [InlineData(DataType.Date, typeof(IDateType))]
        [InlineData(DataType.Time, typeof(ITimeType))]
        [InlineData(DataType.Enumeration, typeof(IEnumerationType))]
        [InlineData(DataType.Set, typeof(ISetType))]
        [InlineData(DataType.Classification, typeof(IClassificationPseudoType))]
        public void CreateType_GivesTheTypeOfEachDataType(DataType dataType, Type expected)
        {
            MetaValueType type = ValueTypeFactory.CreateType(dataType);

            Assert.Equal(dataType, type.DataType);
            Assert.IsAssignableFrom(expected, type);
        }

        [Fact]
        public void CreateType_RejectsCombinedFlags()
        {
            // Two DataType flags combined with | are refused with ArgumentException instead of
            // being mapped to either type.
            Assert.Throws<ArgumentException>(() => ValueTypeFactory.CreateType(DataType.Integer | DataType.Real));
        }

        [Fact]
        public void TextAndValue_FormatEachKind()
        {
            var real = new RealType { Decimals = new OptionalInteger(2) };
            // A real with two decimals reads "3.5" as 3.5m and writes it back padded to "3.50".
            Assert.Equal(3.5m, real.TextToValue("3.5"));
            Assert.Equal("3.50", real.ValueToText(3.5m));
            // Dates are read from yyyyMMdd text, and times from milliseconds since midnight, so
            // 3600000 is 01:00:00. Writing a time back gives the same count and drops the date.
            Assert.Equal(new DateTime(2024, 1, 31), new DateType().TextToValue("20240131"));
            Assert.Equal("01:00:00", new TimeType().TextToValue("3600000").ToString("HH:mm:ss"));
            Assert.Equal("3600000", new TimeType().ValueToText(new DateTime(2020, 5, 5, 1, 0, 0)));
            // Hyphens and spaces both separate members when reading, and writing uses hyphens, so
            // "1-3 5" becomes "1-3-5".
            Assert.Equal("1-3-5", new SetType().ValueToText(new SetType().TextToValue("1-3 5")));
            // Classification text is split at its dots into integer codes, one per level.
            Assert.Equal(new[] { 12, 3, 45 }, ClassificationPseudoType.TextToCodes("12.3.45"));
        }

        [Theory]
        [InlineData("5", true)]
        [InlineData("25", true)]
        [InlineData("15", false)]
        [InlineData("-3", false)]
        [InlineData("x", false)]
        [InlineData("1.5", false)]
        public void IsValid_IntegerRangesActAsUnion(string text, bool expected)
        {
            // The two ranges, 1 to 10 and 20 with no upper end, act as a union: 5 and 25 pass, 15
            // lies between them, -3 is below both, and "x" and "1.5" are not integers.
            var type = new IntegerType();
            type.Ranges.Add(new NumberRange { MinValue = new RangeLimit(1), MaxValue = new RangeLimit(10) });
            type.Ranges.Add(new NumberRange { MinValue = new RangeLimit(20), MaxValue = new RangeLimit(RangeLimitKind.PositiveInfinity) });

            Assert.Equal(expected, type.IsValid(text));
        }

        [Fact]
        public void IsValid_EnumerationSetAndClassificationRules()
        {
            // A cardinality of 2 limits the number of members, and the member type accepts only
            // the codes of its categories, here 1 and 2.
            var set = new SetType { Cardinality = new OptionalInteger(2) };
            set.MemberType.Categories.Add(new Category { Code = 1, Name = "Yes" });
            set.MemberType.Categories.Add(new Category { Code = 2, Name = "No" });

            Assert.True(set.MemberType.IsValid("2"));
            Assert.False(set.MemberType.IsValid("3"));
            Assert.True(set.IsValid("1-2"));

            SetValidationResult result;
            string invalidValue;
            // "2-2" repeats a member and reports the repeated "2". "1-2-1" also repeats, but its
            // three members exceed the cardinality, and TooManyValues is what is reported. "1--2"
            // has an empty member and gives InvalidValue.
            Assert.False(set.GetValidationResult("2-2", out result, out invalidValue));
            Assert.Equal(SetValidationResult.DuplicateValue, result);
            Assert.Equal("2", invalidValue);
            Assert.False(set.GetValidationResult("1-2-1", out result, out invalidValue));
            Assert.Equal(SetValidationResult.TooManyValues, result);
            Assert.False(set.GetValidationResult("1--2", out result, out invalidValue));
            Assert.Equal(SetValidationResult.InvalidValue, result);

            // Classification text must be numbers separated by dots, so "1.x" fails.
            Assert.True(new ClassificationPseudoType().IsValid("1.2"));
            Assert.False(new ClassificationPseudoType().IsValid("1.x"));
        }

        [Fact]
        public void GetValidationResult_EmptySetIsNotValid()
        {
            var set = new SetType();
            set.MemberType.Categories.Add(new Category { Code = 1, Name = "Yes" });
            SetValidationResult result;
            string invalidValue;

            // An empty set text fails both IsValid and GetValidationResult.
            Assert.False(set.IsValid(""));
            Assert.False(set.GetValidationResult("", out result, out invalidValue));
        }

        [Theory]
        [InlineData(false, 3, null, -99, 999)]
        [InlineData(true, 5, 2, -9.99, 99.99)]
        [InlineData(true, 4, 0, -999, 9999)]
        public void MinAndMaxValue_FollowFromMaxLength(bool isReal, int maxLength, int? decimals, double min, double max)
        {
            INumberType type = isReal ? (INumberType)new RealType() : new IntegerType();
            type.MaxLength = maxLength;
            if (isReal)
                ((IRealType)type).Decimals = decimals;

            // Limits follow from MaxLength. An integer of length 3 gives -99 to 999, because the
            // minus sign takes one place. A real of length 5 with 2 decimals gives -9.99 to 99.99,
            // because the point also takes one place. With 0 decimals there is no point, so length
            // 4 gives -999 to 9999.
            Assert.Equal((decimal)min, type.MinValue.Value);
            Assert.Equal((decimal)max, type.MaxValue.Value);
        }

        [Fact]
        public void XmlConvert_ReadsWhatItWritesAndRejectsOtherText()
        {
            // Writing PositiveInfinity and reading the text back gives the same kind, and
            // ToClassificationDepthKind accepts the lowercase "minimum".
            Assert.Equal(RangeLimitKind.PositiveInfinity, ValueTypesXmlConvert.ToRangeLimitKind(ValueTypesXmlConvert.ToString(RangeLimitKind.PositiveInfinity)));
            Assert.Equal(ClassificationDepthKind.Minimum, ValueTypesXmlConvert.ToClassificationDepthKind("minimum"));

            // Unknown text throws InvalidCastException, and the message quotes the text and names
            // RangeLimit.
            var exception = Assert.Throws<InvalidCastException>(() => ValueTypesXmlConvert.ToRangeLimitKind("Huge"));
            Assert.Equal("XML: the string \"Huge\" cannot be converted to the type \"RangeLimit\"", exception.Message);
        }

        [Fact]
        public void XmlSerializer_KeepsTheTypeAndItsRanges()
        {
            var type = new IntegerType();
            type.Ranges.Add(new NumberRange { MinValue = new RangeLimit(1), MaxValue = new RangeLimit(10) });
            // The serializer is created for the base ValueType, but it writes the concrete type,
            // and Deserialize can then be cast back to IntegerType.
            var serializer = new XmlSerializer(typeof(MetaValueType));
            var writer = new StringWriter();
            serializer.Serialize(writer, type);

            var read = (IntegerType)serializer.Deserialize(new StringReader(writer.ToString()));

            // MaxLength stays unset after the round trip, and the 1 to 10 range is kept, so 10 is
            // valid and 11 is not.
            Assert.False(read.MaxLength.HasValue);
            Assert.True(read.IsValid(10m));
            Assert.False(read.IsValid(11m));
        }
    }
}
