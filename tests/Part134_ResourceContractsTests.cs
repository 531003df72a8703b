/*
 * Sends a media and control-style response through ContractWire and reads it back. It checks that
 * media items with their results and errors survive, along with nested property styles that carry
 * a typed alignment value and the embedded fonts keyed by name.
 */
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Common.ResourceResult;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part134_ResourceContractsTests
    {
        [Fact]
        public void MediaControlStyleResponse_CarriesMediaStylesAndFonts()
        {
            var sent = new MediaControlStyleResponse
            {
                Items = new Dictionary<string, MediaResourceElement>
                {
                    { "logo", new MediaResourceElement { Name = "logo", MediumType = MediumType.Image, Content = new byte[] { 1, 2 }, MimeType = "image/png", Result = new ResourceResult { Result = ResultCode.OK } } },
                    { "intro", new MediaResourceElement { Result = new ResourceResult { Result = ResultCode.Error, ErrorMessage = "Media element not found" } } },
                },
                ControlStyles = new[] { new ControlStyle { Name = "Question", PropertyStyles = new[] { new PropertyStyle { Name = "HorizontalTextAlignment", Value = new HorizontalAlignmentPropertyValue201606 { Value = HorizontalAlignment.Right } } } } },
                EmbeddedFonts = new Dictionary<string, EmbeddedFontResourceElement> { { "Corp", new EmbeddedFontResourceElement { Name = "Corp", FileName = "corp.ttf", Content = new byte[] { 7 } } } },
            };

            // Only the object that comes back is needed, so the XML output is discarded.
            var got = ContractWire.RoundTrip(sent, out _);

            // The element is sent as ResultCode.OK and read as ResultCode.Success, so the test
            // relies on the two comparing equal after the round trip.
            Assert.Equal(ResultCode.Success, got.Items["logo"].Result.Result);
            Assert.Equal(new byte[] { 1, 2 }, got.Items["logo"].Content);
            // An element holding nothing but a result still keeps its error message.
            Assert.Equal("Media element not found", got.Items["intro"].Result.ErrorMessage);
            var style = got.ControlStyles.Single().PropertyStyles.Single();
            // Value comes back under its base type and has to be cast to the 2016/06 alignment
            // value to reach the enum.
            Assert.Equal(HorizontalAlignment.Right, ((HorizontalAlignmentPropertyValue201606)style.Value).Value);
            Assert.Equal("corp.ttf", got.EmbeddedFonts["Corp"].FileName);
        }
    }
}
