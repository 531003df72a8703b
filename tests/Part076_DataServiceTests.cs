/*
 * Supplies the survey setup that other data tests call, and checks that a query returns only the
 * filtered fields of the records its filter matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.Data.ServiceContract;
using PritaNor.Blaise.Tests.Runtime;
using Xunit;

namespace PritaNor.Blaise.Tests.Data
{
    public class Part076_DataServiceTests
    {
        // The survey of Part104 (Age, Name, City) over a comma-separated text file beside the model file.
        internal static DataState Survey(string data)
        {
            // The instrument id must parse as a Guid, or building the DataState below throws.
            string id = Part104_RouteEngineTests.Instrument();
            var configuration = new ConfigurationLogic().GetInstrumentConfiguration(id);
            string text = Path.ChangeExtension(configuration.MetaFileName, ".txt");
            // File.WriteAllText replaces any earlier contents, so the rows are always those of the
            // latest caller.
            File.WriteAllText(text, data);
            // Binds the model file, the text file and the configured data file with the Text
            // source type, so that actions on the returned state see the rows just written.
            DataInterfaceFactory.CreateBlaiseDataInterface(configuration.MetaFileName, text, configuration.DataFileName, null, DataSourceTypeEnum.Text);
            return new DataState { InstrumentId = new Guid(id), InstrumentName = "Survey", ServerPark = "Park" };
        }

        [Fact]
        public void QueryAnswersTheRecordsThatMatchItsFilter()
        {
            // Two rows go in, and only the row whose Name is 'Ann' may come back. Both the record
            // count and the offset are passed as -1. FieldFilter limits each row to City, which is
            // why the first data value is the city.
            var response = new DataService().ExecuteQueryAction201606(new QuerySettingsResponseAction201606
            {
                State = Survey("30,Ann,Oslo\n10,Bob,Bergen\n"), FieldFilter = new List<string> { "City" }, RecordFilter = "Name = 'Ann'",
                NumberOfRecords = -1, Offset = -1
            });
            Assert.True(response.Result.IsSucceeded, response.Result.ErrorMessage);
            var city = (DataValueCell)response.DataRows.Single().DataValues.First();
            Assert.Equal("Oslo", ((StringObjectValue)city.Value.BaseValue).Value);
        }
    }
}
