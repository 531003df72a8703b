/*
 * Round-trips data values through field data and converts layout styling to the contract types.
 * The theory covers integer, real, string, DontKnow and empty answers, and the fact covers
 * brushes, units and medium types.
 */
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.Services.Shared;
using Xunit;
using Contract = PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using LayoutTypes = PritaNor.Blaise.Layout.Types;
using MediumType = PritaNor.Blaise.Layout.Shared.MediumType;

namespace PritaNor.Blaise.Tests.Runtime.Services.Shared
{
    public class Part003_ServicesSharedTests
    {
        [Theory]
        [InlineData("42")]
        [InlineData("2.5")]
        [InlineData("'Ann'")]
        [InlineData("DontKnow")]
        [InlineData("")]
        public void Answer_ToFieldDataAndBack(string untyped)
        {
            // The value type comes from the text: a leading quote gives a string and a dot gives a
            // real, so "2.5" gives RealValue; anything else, including "DontKnow" and "", gives
            // IntegerValue.
            IDataValue source = untyped.StartsWith("'") ? (IDataValue)new StringValue() : untyped.Contains(".") ? (IDataValue)new RealValue() : new IntegerValue();
            source.Assign(untyped);

            var fieldData = DataValueConvert.ToFieldData("Age", source);
            // The target is a new value of the same data type, so only fieldData.Answer carries
            // the answer back.
            IDataValue target = ValueFactory.CreateValue(source.DataType);
            DataValueConvert.SetValue(target, fieldData.Answer);

            Assert.Equal("Age", fieldData.BasicFieldDefinition.Name);
            // The untyped text must come back exactly as given, so "" must stay empty and
            // "DontKnow" must keep its spelling.
            Assert.Equal(untyped, Convert.ToUntypedString(target));
        }

        [Fact]
        public void Styling_ToTheContracts()
        {
            // Colour components are given as A, R, G, B, which is the order the assert below reads
            // them back.
            var brush = DataContractConverter.ConvertBrush(new LayoutTypes.SolidColorBrush(new LayoutTypes.Color(255, 200, 100, 50)));

            var color = ((Contract.SolidColorBrush)brush).SolidColor;
            Assert.Equal(new byte[] { 255, 200, 100, 50 }, new[] { color.A, color.R, color.G, color.B });
            // A unit built from the bare number 12 is expected to come out as pixels.
            Assert.Equal(Contract.UnitType.Pixel, DataContractConverter.ConvertUnit(new LayoutTypes.Unit(12)).UnitType);
            // Converting to the contract type and back must return Speech.
            Assert.Equal(MediumType.Speech, DataContractConverter.ConvertMediumType(DataContractConverter.ConvertMediumType(MediumType.Speech)));
        }
    }
}
