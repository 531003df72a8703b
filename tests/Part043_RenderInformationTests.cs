/*
 * Checks render state fields of the layout: which error a field reports first, how enumeration and
 * set values mark their categories, and how typed accessors and special answers behave. Colours
 * builds an enumeration with Red coded 1 and Blue coded 2, which the tests reuse as a field type.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using Xunit;
using Category = PritaNor.Blaise.Meta.ValueTypes.Category;

namespace PritaNor.Blaise.Tests.Layout.RenderInformation
{
    public class Part043_RenderInformationTests
    {
        private static EnumerationType Colours()
        {
            var type = new EnumerationType();
            type.Categories.Add(new Category { Code = 1, Name = "Red" });
            type.Categories.Add(new Category { Code = 2, Name = "Blue" });
            return type;
        }

        [Fact]
        public void RenderState_OfAPage_ShowsRouteErrorOnceTheFieldIsVisited()
        {
            var renderState = new RenderState(new LayoutModelState());
            var field = new DataField("Colour", Colours(), false, true);
            renderState.Fields.Add(field);
            field.Errors.Add(new Error { ErrorKind = ErrorKind.Route, Message = "Answer required" });

            Assert.Same(field, renderState.Fields.GetField("Colour"));
            // A route error does not count while the field is unvisited, so FirstRelevant is null.
            Assert.Null(field.Errors.FirstRelevant);

            field.IsVisited = true;
            // Once the field is visited, the route error becomes the first relevant one.
            Assert.Equal("Answer required", field.Errors.FirstRelevant.Message);

            field.EnumerationValue = 2;
            // Answering with Blue's code 2 clears the route error from FirstRelevant, selects
            // Blue, leaves Red unselected and shows the value as 2.
            Assert.Null(field.Errors.FirstRelevant);
            Assert.True(field.GetCategoryByName("Blue").IsSelected);
            Assert.False(field.GetCategory(1).IsSelected);
            Assert.Equal("2", field.ValueAsText);
        }

        [Fact]
        public void SuppressedSignal_IsNoLongerTheFirstRelevantError()
        {
            var renderState = new RenderState();
            var field = new DataField("Age", new IntegerType(), true, true);
            renderState.Fields.Add(field);
            field.IntegerValue = 130;
            var signal = new Error { ErrorKind = ErrorKind.Signal, Name = "TooOld", Message = "Really?" };
            // Both the involved-field entry for Age and the field itself are marked visited before
            // the signal is expected as first relevant.
            signal.InvolvedFields.Add("Age").IsVisited = true;
            field.Errors.Add(signal);
            field.IsVisited = true;
            Assert.Same(signal, field.Errors.FirstRelevant);

            // Suppressing through the update check makes the signal report itself suppressed and
            // takes it out of FirstRelevant, while the value 130 stays.
            signal.UpdateCheck.IsSuppressed = true;

            Assert.True(signal.IsSuppressed);
            Assert.Null(field.Errors.FirstRelevant);
            Assert.Equal(130m, field.DecimalValue);
        }

        [Fact]
        public void TypedValues_AnswerTheirOwnTypeOnly()
        {
            var name = new DataField("Name", new StringType(), false, false);
            name.StringValue = "O'Neil";
            Assert.Equal("O'Neil", name.ValueAsText);
            // Reading an enumeration from a string field throws InvalidCastException.
            Assert.Throws<InvalidCastException>(() => name.EnumerationValue);

            var set = new SetType { MemberType = Colours() };
            var colours = new DataField("Colours", set, false, false);
            colours.SetValue = new[] { 1, 2 };
            Assert.True(colours.GetCategory(1).IsSelected && colours.GetCategory(2).IsSelected);
            // A set holding codes 1 and 2 selects both categories and shows them joined by a
            // hyphen as 1-2.
            Assert.Equal("1-2", colours.ValueAsText);

            // A special answer replaces the set: ValueAsText shows the answer's name and category
            // 1 is no longer selected.
            colours.SpecialAnswer = "DontKnow";
            Assert.Equal("DontKnow", colours.ValueAsText);
            Assert.False(colours.GetCategory(1).IsSelected);
        }
    }
}
