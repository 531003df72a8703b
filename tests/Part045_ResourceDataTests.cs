/*
 * Checks the data layer beneath the resource database: a file is written by the save calls inside
 * one transaction, then read back by the load calls through a new instance. Each save call takes
 * the connection returned by BeginSaveTransaction. The writes are committed together by
 * CommitSaveTransaction before the using block disposes the database. The load calls pass version
 * 31, the number the first test saves, and texts are stored per resource set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PritaNor.Blaise.Layout.Resource.DataLayer;
using PritaNor.Blaise.Layout.Shared;
using Xunit;

namespace PritaNor.Blaise.Tests.Layout.Resource.DataLayer
{
    public class Part045_ResourceDataTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part045_ResourceDataTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        [Fact]
        public void SavedResourcesAreLoadedBackFromTheFile()
        {
            string file = Path.Combine(_dir, "Resources.blrd");
            var text = new ResourceText { Name = "Next", TextType = TextType.UserDefined };
            text.Add("ENG", "Next");
            text.Add("NLD", "Volgende");
            using (var database = new ResourceDatabase(file, true))
            {
                var connection = database.BeginSaveTransaction();
                database.SaveVersionInfo(new ResourceVersionInfo { VersionNumber = 31 }, connection);
                database.SaveLanguages(new List<ResourceLanguage> { new ResourceLanguage { Name = "NLD", CultureId = "nl-NL" }, new ResourceLanguage { Name = "ENG", CultureId = "en-US" } }, connection);
                database.SaveTexts(new List<ResourceText> { text }, connection, "Set1");
                database.SaveTemplates(TemplateTarget.FieldPane, new List<ResourceTemplate> { new ResourceTemplate { Name = "Plain", ["ENG"] = "<Template/>" } }, connection);
                database.CommitSaveTransaction(connection);
            }

            using (var database = new ResourceDatabase(file, true))
            {
                Assert.Equal(31, database.LoadVersionInfo().VersionNumber);
                // Languages come back in the order saved, with NLD before ENG.
                Assert.Equal(new[] { "NLD", "ENG" }, database.LoadLanguages(31).ConvertAll(l => l.Name));
                // The text was saved under Set1, so loading without a set finds nothing.
                Assert.Empty(database.LoadTexts(31));
                var loaded = Assert.Single(database.LoadTexts(31, "Set1"));
                // The text keeps its Id through save and load.
                Assert.Equal(text.Id, loaded.Id);
                // Lookup by language ignores case, so nld finds the NLD entry.
                Assert.Equal("Volgende", loaded["nld"]);
                // The template saved with an ENG entry loads back with the same markup.
                Assert.Equal("<Template/>", Assert.Single(database.LoadTemplates(31, TemplateTarget.FieldPane))["ENG"]);
            }
        }

        [Fact]
        public void FunctionWithoutArgumentsIsLoadedBack()
        {
            string file = Path.Combine(_dir, "Resources.blrd");
            using (var database = new ResourceDatabase(file, true))
            {
                var connection = database.BeginSaveTransaction();
                // This declaration has only a name and no arguments.
                database.SaveFunctionDeclarations(new List<ResourceFunctionDeclaration> { new ResourceFunctionDeclaration { Name = "Today" } }, connection);
                database.CommitSaveTransaction(connection);
            }

            using (var database = new ResourceDatabase(file, true))
                Assert.Equal("Today", Assert.Single(database.LoadFunctionDeclarations(31)).Name);
        }
    }
}
