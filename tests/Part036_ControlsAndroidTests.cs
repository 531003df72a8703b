using Android.App;
using PritaNor.Blaise.Layout.ControlsAndroid;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using Xunit;

namespace PritaNor.Blaise.Tests.Layout.ControlsAndroid
{
    public class Part036_ControlsAndroidTests
    {
        [Fact]
        public void TextBox_TypedToTheFieldsLength_AnswersTheFieldAndCompletesTheValue()
        {
            var field = new DataField("Code", new StringType { MaxLength = new OptionalInteger(3) }, false, false);
            var baseControl = new StringTextBox201606 { AutoEnter = true, WatermarkFont = new FontInfo { Family = "Arial", Size = 10, Color = new Color { A = 255 } } };
            var textBox = new BlaiseTextBox(new Activity(), field, baseControl);
            BlaiseControlRoutedEventArgs completed = null;
            textBox.ValueComplete += (sender, e) => completed = e;

            textBox.PerformTyping("abcd");

            Assert.Equal("abc", textBox.Text);
            Assert.Equal("abc", field.StringValue);
            Assert.True(textBox.Changed);
            Assert.Equal("Code", completed.FieldName);
            Assert.Same(textBox, completed.InputControl);
        }
    }
}
