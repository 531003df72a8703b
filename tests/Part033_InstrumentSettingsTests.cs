/*
 * Checks data entry settings: the four defaults made by InitDefault and how setting one property
 * moves the settings linked to it. It also checks that Changed fires once per assignment, that
 * some settings need a primary key in the data model, and that settings survive a write-to-string
 * and read-back round trip.
 */
using System;
using System.Linq;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Model;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part033_InstrumentSettingsTests
    {
        [Fact]
        public void Defaults_FollowTheBehaviourAndThePrimaryKey()
        {
            var collection = new DataEntrySettingsCollection();
            collection.InitDefault();
            // InitDefault fills the collection in this order, which the index lookups below rely
            // on: index 0 is strict interviewing, 2 is checked editing and 3 is strict CATI.
            Assert.Equal(new[] { "StrictInterviewing", "FreeInterviewing", "CheckedEditing", "StrictCati" }, collection.Select(s => s.Name));

            DataEntrySettings strict = collection[0];
            Assert.Equal(ErrorsReachabilityInfluence.MustBeSolvedImmediately, strict.ErrorsReachabilityInfluence);
            Assert.Equal(RouteInformationSource.RuntimeRouteStatus, strict.ExpressionRouteInformationSource);
            Assert.Equal(RouteStatusValueInfluence.ConsiderOffRouteFieldsEmpty, strict.RouteStatusValueInfluence);
            Assert.Equal(FormAccessMode.New, strict.FormAccessMode);
            DataEntrySettings editing = collection[2];
            Assert.Equal(RouteInformationSource.DatamodelDefinition, editing.ReachabilityRouteInformationSource);
            Assert.Equal(ErrorsReachabilityInfluence.None, editing.ErrorsReachabilityInfluence);
            Assert.True(collection[3].LoginRequired);

            IDataModel model = MetaFactory.CreateDataModel();
            model.KeyDefinitions.Add("PRIMARY");
            // With a PRIMARY key defined, a new setting defaults its form access mode to TryGet
            // instead of the New seen on the defaults above.
            Assert.Equal(FormAccessMode.TryGet, new DataEntrySettings(model).FormAccessMode);
        }

        [Fact]
        public void LinkedSettings_FollowEachOther_WithOneChangePerAssignment()
        {
            // A null data model is accepted, and none of the settings changed in this test needs
            // one.
            var settings = new DataEntrySettings(null);
            int changes = 0;
            // Changed is counted per assignment: the four assignments below give four events, even
            // though some of them also move linked settings.
            settings.Changed += (sender, e) => changes++;

            // Taking route information for expressions from the definition also moves reachability
            // to the definition and clears the error influence.
            settings.ExpressionRouteInformationSource = RouteInformationSource.DatamodelDefinition;
            Assert.Equal(RouteInformationSource.DatamodelDefinition, settings.ReachabilityRouteInformationSource);
            Assert.Equal(ErrorsReachabilityInfluence.None, settings.ErrorsReachabilityInfluence);

            // Going back to errors that must be solved immediately pulls both route information
            // sources back to the runtime route status.
            settings.ErrorsReachabilityInfluence = ErrorsReachabilityInfluence.MustBeSolvedImmediately;
            Assert.Equal(RouteInformationSource.RuntimeRouteStatus, settings.ReachabilityRouteInformationSource);
            Assert.Equal(RouteInformationSource.RuntimeRouteStatus, settings.ExpressionRouteInformationSource);

            // UseCati and LoginRequired are linked both ways: turning CATI on turns login on, and
            // turning login off turns CATI off.
            settings.UseCati = true;
            Assert.True(settings.LoginRequired);
            settings.LoginRequired = false;
            Assert.False(settings.UseCati);
            Assert.Equal(4, changes);
        }

        [Fact]
        public void SettingsThatNeedAPrimaryKey_AreRefusedWithoutOne()
        {
            var settings = new DataEntrySettings(MetaFactory.CreateDataModel());
            // A model without a primary key refuses TryGet access and deleting the session on quit
            // with ArgumentException, while a timeout one past MaxSessionTimeout fails its range
            // check with ArgumentOutOfRangeException.
            Assert.Throws<ArgumentException>(() => settings.FormAccessMode = FormAccessMode.TryGet);
            Assert.Throws<ArgumentException>(() => settings.DeleteSessionOnQuit = true);
            Assert.Throws<ArgumentOutOfRangeException>(() => settings.SessionTimeout = DataEntrySettings.MaxSessionTimeout + 1);
        }

        [Fact]
        public void Settings_WrittenToString_ReadBack()
        {
            var settings = new DataEntrySettings(null, DataEntryBehaviour.FreeInterviewing, "Field work");
            settings.UseCati = true;
            settings.SessionTimeout = 30;
            settings.TracePath = "trace";

            var read = new DataEntrySettings();
            // The parameterless constructor gives an empty settings object to read into.
            read.ReadFromString(settings.WriteToString());

            Assert.Equal("Field work", read.Name);
            Assert.True(read.LoginRequired);
            Assert.Equal(30, read.SessionTimeout);
            // Writing the read copy must give identical text, so reading back neither loses nor
            // changes anything that was written.
            Assert.Equal(settings.WriteToString(), read.WriteToString());
        }
    }
}
