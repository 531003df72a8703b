/*
 * Drives the rules business logic through its action objects. Next builds a next-field-on-route
 * action for the field after Age, runs it through DoActionCreator and asserts that it succeeded.
 * One test shows that a session keeps its answers between actions: the rules state returned by the
 * first call carries a session id into the second. The other shows that ending a session of an
 * unregistered instrument comes back as a failed result with a message, not as a thrown exception.
 */
using System;
using System.IO;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.Rules.BusinessLogic;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Tests.Runtime;
using Xunit;

namespace PritaNor.Blaise.Tests.Rules
{
    public class Part106_RulesBusinessLogicTests
    {
        static FieldNameResponse201603 Next(RulesState state, params UntypedFieldData[] answers)
        {
            // The response gets a result object up front. ExecuteAction fills it in place, and the
            // assertion prints the error message if the action failed.
            var response = new FieldNameResponse201603 { Result = new ActionResult2() };
            var action = new NextFieldOnRouteAction201603 { State = state, RawFields = answers, CurrentFieldName = "Age" };
            DoActionCreator<IFieldNameResponse>.Create2(action, false, null, null).ExecuteAction(response);
            Assert.True(response.Result.IsSucceeded, response.Result.ErrorMessage);
            return response;
        }

        [Fact]
        public void SessionKeepsTheAnswersOfTheEarlierRouteAction()
        {
            // The helper's string id is parsed into the Guid that RulesState holds.
            // SessionMode.Session asks for the record to be kept between actions.
            var first = Next(new RulesState { InstrumentId = new Guid(Part104_RouteEngineTests.Instrument()), ServerPark = "Park", SessionMode = SessionMode.Session },
                new UntypedFieldData { FieldName = "Age", ValueAsString = "30" });
            // The returned state carries the new session id. Passing first.RulesState on is what
            // links the second action to that session.
            Assert.False(string.IsNullOrEmpty(first.RulesState.RuleSessionId));

            // The next action sends no answers: the session's record still holds Age 30.
            Assert.Equal("Name", Next(first.RulesState).FieldName);
        }

        [Fact]
        public void EndingASessionOfAnUnknownInstrumentReportsTheFailure()
        {
            Directory.CreateDirectory(ServerConfigBase.Instance.GetAppRootFolder());
            // A random instrument id has no configuration, so ending its session cannot find the
            // instrument.
            var action = new EndSessionAction2 { State = new RulesState { InstrumentId = Guid.NewGuid(), ServerPark = "Park", SessionMode = SessionMode.Session } };

            var response = DoActionCreator<VoidResponse>.Create(action, false, null, null).ExecuteAction();

            Assert.False(response.Result.IsSucceeded);
            Assert.Contains("No instrument configuration", response.Result.ErrorMessage);
        }
    }
}
