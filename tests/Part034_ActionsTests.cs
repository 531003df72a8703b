/*
 * Checks the layout's action notation. Text in the form {Action Name(args);...} is parsed into an
 * ActionCollection whose ToString prints the same text back, including nested Values, NamedValues
 * and Action blocks. The tests also read typed argument values, confirm that a clone is
 * independent and check that unknown or malformed actions do not come out as usable actions. The
 * rest round trip an event handler through XmlSerializer, convert text to handlers and print a
 * shortcut list.
 */
using System.IO;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Types;
using Xunit;

namespace PritaNor.Blaise.Tests.Layout.Actions
{
    public class Part034_ActionsTests
    {
        [Theory]
        [InlineData("{Action SetLanguage('ENG');GotoField('Age');NextPage()}")]
        [InlineData("{Action StartSurvey('abc',{Values '1';'2'},{NamedValues Mode='x'},{NamedValues Age='3'})}")]
        [InlineData("{Action Print('G','L','ENG','S','D',Landscape,A3,True,False,True,False,CurrentPage,'out.pdf','done')}")]
        [InlineData("{Action Conditional(False,{Action NextPage()},{Action Quit()})}")]
        [InlineData("{Action ToggleVisibility('Btn','Root',Collapsed);SetDeviceFeatures({NamedValues Width='800'})}")]
        [InlineData("{Action AssignField('Age', '3', '',True)}")]
        public void Notation_ParsesAndPrintsBack(string text)
        {
            var actions = new ActionCollection(text);

            // The round trip must be exact, so spacing such as that in AssignField's arguments,
            // and enum words such as Landscape and CurrentPage, must print back unchanged.
            Assert.Equal(text, actions.ToString());
            Assert.Equal(text, ((ActionCollection)actions.Clone()).ToString());
        }

        [Fact]
        public void Notation_ReadsTheActionsValues()
        {
            var actions = new ActionCollection("{Action StartSurvey('abc',{Values '1'},{NamedValues Mode='x'},{NamedValues Age='3'});Print('G','L','ENG','S','D',Landscape)}");

            var start = Assert.IsType<StartSurveyAction>(actions[0]);
            Assert.Equal("abc", start.InstrumentID.TypedValue);
            Assert.Equal("x", start.RuntimeParameters.TypedValue[0].ValueAsString.TypedValue);
            Assert.Equal("Age", start.Fields.TypedValue[0].NameProperty);
            var print = Assert.IsType<PrintAction>(actions[1]);
            Assert.Equal(PaperOrientation.Landscape, print.Orientation.TypedValue);
            // Print was given only six arguments, so paper size falls back to A4 while orientation
            // takes the given Landscape.
            Assert.Equal(PaperSize.A4, print.PaperSize.TypedValue);
        }

        [Fact]
        public void Clone_CopiesNotShares()
        {
            var original = new ActionCollection("{Action SetStyle('Orange')}");
            var copy = (ActionCollection)original.Clone();

            ((SetStyleAction)copy[0]).StyleName.SetTypedExplicit("Blue");

            // The copy's style was set to Blue, yet the original still reads Orange, so Clone
            // copies the action values instead of sharing them.
            Assert.Equal("Orange", ((SetStyleAction)original[0]).StyleName.TypedValue);
        }

        [Theory]
        [InlineData("{Action NoSuchAction()}")]
        [InlineData("{Action NextPage();}")]
        public void Notation_BadTextGivesNoUsableAction(string text)
        {
            var actions = new ActionCollection(text);

            // Any entry left must be null or a NextPageAction: neither an unknown name nor a
            // trailing semicolon may yield another action.
            Assert.DoesNotContain(actions, a => a != null && !(a is NextPageAction));
        }

        [Fact]
        public void Notation_UnknownActionIsLeftOut()
        {
            var actions = new ActionCollection("{Action NextPage();NoSuchAction()}");

            // The unknown action is dropped and the valid one before it is kept, so printing gives
            // only NextPage.
            Assert.Equal("{Action NextPage()}", actions.ToString());
        }

        [Fact]
        public void EventHandler_RoundTripsThroughXml()
        {
            var handler = new ActionsEventHandler("{Action Save();ToggleVisibility('Btn','Root',Collapsed)}");
            var serializer = new XmlSerializer(typeof(ActionsEventHandler));
            var writer = new StringWriter();
            serializer.Serialize(writer, handler);

            var read = (ActionsEventHandler)serializer.Deserialize(new StringReader(writer.ToString()));

            // Comparing ToString after XML serialization and deserialization checks that the
            // handler's actions survive.
            Assert.Equal(handler.ToString(), read.ToString());
        }

        [Fact]
        public void EventHandler_ConvertsFromText()
        {
            // EventHandler is a layout type here, since the file has no using for System.
            var converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(EventHandler));

            // Text in action notation converts to an ActionsEventHandler, while a bare name
            // converts to a HandlerEventHandler holding that name.
            Assert.IsType<ActionsEventHandler>(converter.ConvertFromString("{Action Quit()}"));
            Assert.Equal("OnHelp", ((HandlerEventHandler)converter.ConvertFromString("OnHelp")).HandlerName);
        }

        [Fact]
        public void Shortcut_PrintsNameKindAndActions()
        {
            var shortcuts = new ShortcutDefinitionCollection();
            shortcuts.Add(new ShortcutDefinition { Kind = ShortcutKind.Keystroke, Key = "F2", Ctrl = true, OnExecute = "{Action NextPage()}" });

            // The shortcut prints as On plus modifier plus key, then its kind and its actions; for
            // example, Ctrl with F2 becomes OnCtrlF2.
            Assert.Equal("{Shortcuts (OnCtrlF2,Keystroke,{Action NextPage()})}", shortcuts.ToString());
        }
    }
}
