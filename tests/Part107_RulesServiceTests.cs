/*
 * Sends a route action to the rules service for the instrument made by the route engine tests,
 * with Age given only as untyped text "30". The service must succeed and answer that Name comes
 * next.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.Rules.ServiceContract;
using PritaNor.Blaise.Tests.Runtime;
using Xunit;

namespace PritaNor.Blaise.Tests.Rules
{
    public class Part107_RulesServiceTests
    {
        [Fact]
        public void RouteActionAnswersTheNextField()
        {
            var action = new NextFieldOnRouteAction201603
            {
                State = new RulesState { InstrumentId = new Guid(Part104_RouteEngineTests.Instrument()), ServerPark = "Park", SessionMode = SessionMode.Session },
                RawFields = new[] { new UntypedFieldData { FieldName = "Age", ValueAsString = "30" } },
                CurrentFieldName = "Age"
            };
            var response = new RulesService().ExecuteRouteAction201603(action);
            // The service's error message is shown if the call did not succeed.
            Assert.True(response.Result.IsSucceeded, response.Result.ErrorMessage);
            Assert.Equal("Name", response.FieldName);
        }
    }
}
