/*
 * Checks the layout's resource database against files in a fresh temporary folder, which the
 * constructor creates and Dispose deletes with its contents. NewDatabase imports from a folder
 * that does not exist, giving a database with defaults, then adds the NLD language and the text
 * Next in both languages. Tests save to a .blrd file and reopen it, or export to a folder and
 * import it again. They then compare languages, texts, templates and styles before and after.
 */
using System;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Layout.Resource;
using PritaNor.Blaise.Layout.Shared;
using Xunit;

namespace PritaNor.Blaise.Tests.Layout.Resource
{
    public class Part044_ResourceTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder keeps each test instance's files apart from any other run.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part044_ResourceTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        // A new database: the defaults the import makes of an empty folder, a second language and a text.
        ResourceDatabase NewDatabase()
        {
            // The folder none is never created inside the fresh directory, so the import starts
            // from nothing and falls back to defaults.
            ResourceDatabase database = ResourceDatabase.ImportResourceDatabase(Path.Combine(_dir, "none"));
            database.AddResourceLanguage(new ResourceLanguage { Name = "NLD", CultureId = "nl-NL" });
            database.AddText("", "Next", "Default", TextType.UserDefined, "Next");
            database.AddText("", "Next", "NLD", TextType.UserDefined, "Volgende");
            return database;
        }

        [Fact]
        public void SavedDatabaseIsReopened()
        {
            string file = Path.Combine(_dir, "Survey.blrd");
            ResourceDatabase created = NewDatabase();
            created.SaveToFile(file, true);

            var reopened = new ResourceDatabase(file, false);

            // A file just saved is in the current format, so it needs no upgrade.
            Assert.False(ResourceDatabase.NeedsUpgrade(file));
            Assert.Equal(new[] { "Default", "NLD" }, reopened.Languages.Select(l => l.Name));
            Assert.Equal("Volgende", reopened.GetText("", "Next", "NLD", true, true));
            // The default field pane templates made by the import keep their count through save
            // and reopen.
            Assert.Equal(created.Templates[TemplateTarget.FieldPane].Count, reopened.Templates[TemplateTarget.FieldPane].Count);
        }

        [Fact]
        public void TheBuildShipsTheCurrentReferenceCopy()
        {
            string reference = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources.blrd");

            Assert.False(ResourceDatabase.NeedsUpgrade(reference));
            // The reference copy next to the test binaries must need no upgrade and hold only the
            // Default language.
            Assert.Equal("Default", new ResourceDatabase(reference, false).Languages.Single().Name);
        }

        [Fact]
        public void TextIsLookedUpByLanguageWithTheDefaultLanguageAsFallback()
        {
            ResourceDatabase database = NewDatabase();

            // Lookup ignores case in both the text name and the language, so next and nld still
            // find Volgende.
            Assert.Equal("Volgende", database.GetText("", "next", "nld", true, true));
            // The unknown language FRA falls back to the Default text, while a text name that does
            // not exist gives null even in a known language.
            Assert.Equal("Next", database.GetText("", "Next", "FRA", true, true));
            Assert.Null(database.GetText("", "Missing", "NLD", true, true));
        }

        [Fact]
        public void ExportedFolderIsImportedIntoAnotherDatabase()
        {
            ResourceDatabase database = NewDatabase();
            string folder = Path.Combine(_dir, "export");
            // Export writes a folder that ImportResourceDatabase reads back, the same entry point
            // NewDatabase uses on a missing folder.
            database.Export(folder);

            ResourceDatabase imported = ResourceDatabase.ImportResourceDatabase(folder);

            Assert.Equal(new[] { "Default", "NLD" }, imported.Languages.Select(l => l.Name));
            Assert.Equal("Volgende", imported.GetText("", "Next", "NLD", true, true));
            Assert.Equal(database.Templates[TemplateTarget.MasterPage].Select(t => t.Name), imported.Templates[TemplateTarget.MasterPage].Select(t => t.Name));
        }

        [Fact]
        public void TemplatesOfASetAreReopened()
        {
            string file = Path.Combine(_dir, "Survey.blrd");
            ResourceDatabase created = NewDatabase();
            created.AddResourceSet(new ResourceSet { Name = "Set1" });
            var template = PritaNor.Blaise.Layout.Controls.Template.GetDefaultTemplates(TemplateTarget.FieldPane).First();
            // Mine is built from the first default field pane template and added to Set1 only.
            created.AddTemplate("Set1", TemplateTarget.FieldPane, "Mine", "", null, 0, "Default", template);
            created.SaveToFile(file, true);

            var reopened = new ResourceDatabase(file, false);

            // Set1's field pane templates read back as exactly one, named Mine.
            Assert.Equal("Mine", Assert.Single(reopened.GetResourceSet("Set1").Templates[TemplateTarget.FieldPane]).Name);
        }

        [Fact]
        public void ExportedStyleIsImportedInEachOfItsLanguages()
        {
            ResourceDatabase database = NewDatabase();
            database.AddStyle("Plain", "NLD", null, new PritaNor.Blaise.Layout.Types.Style());
            string folder = Path.Combine(_dir, "export");
            database.Export(folder);

            ResourceDatabase imported = ResourceDatabase.ImportResourceDatabase(folder);

            // The style was added only for NLD, yet after export and import it has keys for both
            // Default and NLD; the keys are sorted so their stored order does not matter.
            Assert.Equal(new[] { "Default", "NLD" }, imported.GetResourceStyle("Plain").Keys.OrderBy(k => k));
        }
    }
}
