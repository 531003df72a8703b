/*
 * Checks how RenderInformationConvert turns runtime data-contract objects into the render-side
 * model: interview state into layout model state, field contracts with their error elements into
 * DataField objects, and answer values into typed data values. The tests feed it hand-built
 * contracts and read back the converted objects. Each assertion pins one mapping: field names,
 * enumeration codes and texts, allowed special answers, error kinds and messages, or the untyped
 * text of a value.
 */
using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.RenderInformation.Shared;
using Xunit;
using AnswerStatus = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus;
using ErrorKind = PritaNor.Blaise.Layout.RenderInformation.ErrorKind;
using InvolvedField = PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement.InvolvedField;

namespace PritaNor.Blaise.Tests.Runtime.RenderInformation.Shared
{
    public class Part101_RenderInformationSharedTests
    {
        [Fact]
        public void RenderState_FromAnInterviewStateAndItsField()
        {
            var renderState = new RenderState();
            // The layout model state is filled in place on the render state's own object, and
            // CurrentFieldName ends up as ActiveFieldName.
            RenderInformationConvert.UpdateLayoutModelState(
                new InterviewState { InstrumentName = "Census", CurrentFieldName = "Colour", LanguageName = "ENG" }, renderState.LayoutModelState);

            // The answer is code 2, so the field's enumeration value is expected to be 2 and its
            // category is Blue, whose text "Deep blue" differs from its name.
            var contract = new EnumerationField
            {
                Name = "Colour",
                Categories = new[] { new EnumerationCategory { Code = 1, Name = "Red", Text = "Red" }, new EnumerationCategory { Code = 2, Name = "Blue", Text = "Deep blue" } },
                Answer = new IntegerAnswerValue { Status = AnswerStatus.Normal, AnswerValue = new IntegerObjectValue { Value = 2 } },
                AllowedSpecialAnswers = new[] { "DontKnow" }
            };
            // A signal check involving Colour; it should come out as an error of kind Signal that
            // keeps its name.
            var signal = new CheckErrorElement { Severity = CheckSeverity.Signal, Name = "Unusual", Message = "Blue?", InvolvedFields = new[] { new InvolvedField { Name = "Colour", IsVisited = true } } };
            DataField field = RenderInformationConvert.ExtractDataField(contract, new ErrorElement[] { signal });
            // Adding the field lets the render state's field collection find it by name through
            // GetField.
            renderState.Fields.Add(field);

            Assert.Equal("Colour", renderState.LayoutModelState.ActiveFieldName);
            Assert.Equal("Census", renderState.LayoutModelState.InstrumentName);
            Assert.Equal(2, renderState.Fields.GetField("Colour").EnumerationValue);
            Assert.Equal("Deep blue", field.GetCategory(2).Text);
            // Special answer names are matched without regard to case: "DontKnow" is allowed and
            // "dontknow" is accepted.
            Assert.True(field.IsSpecialAnswerAllowed("dontknow"));
            Assert.Equal(ErrorKind.Signal, field.Errors[0].ErrorKind);
            Assert.Equal("Unusual", field.Errors[0].Name);
        }

        [Fact]
        public void RangeError_CarriesTheValueOutOfRange()
        {
            // The range error element carries no name or message, yet the converted error gets a
            // message built from the out-of-range value, here "A range error occurred: 130".
            var field = RenderInformationConvert.ExtractDataField(new StringField { Name = "Age" },
                new ErrorElement[] { new RangeErrorElement { OutOfRangeValue = new IntegerObjectValue { Value = 130 } } });

            Assert.Equal(ErrorKind.RangeCheck, field.Errors[0].ErrorKind);
            Assert.Equal("A range error occurred: 130", field.Errors[0].Message);
        }

        [Theory]
        [InlineData(FieldDefinitionType.Double, "2.5")]
        [InlineData(FieldDefinitionType.Time, "9:05:00")]
        [InlineData(FieldDefinitionType.String, "DontKnow")]
        public void Answers_BecomeValuesOfTheirFieldType(FieldDefinitionType fieldType, string untyped)
        {
            BaseAnswerValue answer;
            // Each inline case lands on its own branch; String falls to the default, which gives a
            // special answer rather than a normal value.
            switch (fieldType)
            {
                case FieldDefinitionType.Double: answer = new DecimalAnswerValue { Status = AnswerStatus.Normal, AnswerValue = new DecimalObjectValue { Value = 2.5m } }; break;
                case FieldDefinitionType.Time: answer = new TimeAnswerValue { Status = AnswerStatus.Normal, AnswerValue = new TimeObjectValue { Value = new TimeSpan(9, 5, 0) } }; break;
                default: answer = new StringAnswerValue { Status = AnswerStatus.SpecialAnswer, SpecialAnswer = "DontKnow" }; break;
            }

            IDataValue value = RenderInformationConvert.ExtractDataValue(answer, fieldType);

            // Expected untyped text: 2.5m gives "2.5", 9 h 5 min gives "9:05:00" with no leading
            // zero on the hour, and the special answer gives its own name "DontKnow".
            Assert.Equal(untyped, PritaNor.Blaise.Data.DataValues.Convert.ToUntypedString(value));
        }
    }
}
