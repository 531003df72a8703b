/*
 * Checks how the client data entry logic turns a rendered page and a layout action into a request
 * contract. PageWithAnswers builds a Census page at field Age with two answered, shown fields: Age
 * 42 and Name Ann. Each test parses an action from text with ActionCollection, then checks the
 * contract type and what it carries. A last theory maps custom page names to page kinds and back.
 */
using System.Linq;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.RenderInformation.Shared;
using Xunit;
using RouteStatus = PritaNor.Blaise.Data.DataValues.RouteStatus;
using AnswerStatus = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus;

namespace PritaNor.Blaise.Tests.Runtime.ClientLogic
{
    public class Part068_ClientLogicTests
    {
        private static RenderState PageWithAnswers()
        {
            var renderState = new RenderState();
            // The interview state supplies the instrument and current field for the layout state
            // that the contract later reports.
            RenderInformationConvert.UpdateLayoutModelState(new InterviewState { InstrumentName = "Census", CurrentFieldName = "Age" }, renderState.LayoutModelState);
            renderState.Fields.Add(RenderInformationConvert.ExtractDataField(
                new IntegerField { Name = "Age", Answer = new DecimalAnswerValue { Status = AnswerStatus.Normal, AnswerValue = new DecimalObjectValue { Value = 42 } } }, new ErrorElement[0]));
            renderState.Fields.Add(RenderInformationConvert.ExtractDataField(
                new StringField { Name = "Name", Answer = new StringAnswerValue { Status = AnswerStatus.Normal, AnswerValue = new StringObjectValue { Value = "Ann" } } }, new ErrorElement[0]));
            // Fields shown on the page but not asked go along only when listed (or when no list is given)
            foreach (DataField field in renderState.Fields)
                field.RouteStatus = RouteStatus.Show;
            return renderState;
        }

        [Fact]
        public void PageAction_SendsTheStateAndTheAnswersOfTheListedFields()
        {
            var action = new ActionCollection("{Action NextPage()}")[0];

            // The field list names "age" in lower case, yet Age is sent, so names are matched
            // without regard to case; Name is not listed and stays out.
            var contract = DataEntryLogic.CreatePageResponseAction201606(PageWithAnswers(), action, new[] { "age" }, controlID: "Next", lockID: "L1");

            // NextPage travels inside a multi-page action that keeps the control id, while the
            // lock id sits on the base contract.
            var multi = Assert.IsType<MultiPageAction201606>(contract);
            Assert.Equal(ActionKind201606.NextPage, ActionDataContractConvert.GetActionKind(multi.Actions.Single()));
            Assert.Equal("Next", multi.ControlID);
            Assert.Equal("L1", contract.LockID);
            Assert.Equal("Census", contract.State.InstrumentName);
            var sent = Assert.Single(contract.InterviewData.Fields.FieldData);
            Assert.Equal("Age", sent.BasicFieldDefinition.Name);
            // Age was entered on an IntegerField, so the decimal 42 comes back as an integer
            // answer.
            Assert.Equal(42, ((IntegerAnswerValue)sent.Answer).AnswerValue.Value);
        }

        [Fact]
        public void NavigationAndLanguageActions_HaveTheirOwnContracts()
        {
            var renderState = PageWithAnswers();

            Assert.IsType<GoToPreviousPageAction201606>(DataEntryLogic.CreatePageResponseAction201606(renderState, new ActionCollection("{Action PreviousPage()}")[0], null));
            var language = Assert.IsType<PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.SetLanguageAction201606>(DataEntryLogic.CreatePageResponseAction201606(renderState, new ActionCollection("{Action SetLanguage('NL')}")[0], null));
            Assert.Equal("NL", language.LanguageName);
            // With a null field list, both shown fields go along, hence two.
            Assert.Equal(2, language.InterviewData.Fields.FieldData.Count);
        }

        /// <summary>
        /// Only the exact name Summary maps to the summary kind; lower-case summary and the empty
        /// name both give Regular, whose custom name is empty.
        /// </summary>
        [Theory]
        [InlineData("Summary", PageKind.Summary, "Summary")]
        [InlineData("", PageKind.Regular, "")]
        [InlineData("summary", PageKind.Regular, "")]
        public void CustomPageName_ToPageKindAndBack(string name, PageKind kind, string back)
        {
            Assert.Equal(kind, DataEntryLogic.GetPageKind(name));
            Assert.Equal(back, DataEntryLogic.GetCustomPageName(DataEntryLogic.GetPageKind(name)));
        }
    }
}
