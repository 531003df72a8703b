/*
 * Looks up texts by key through SR and TextService. A key missing from the active language falls
 * back to the default table. An unknown key comes back marked. A format pattern wraps the text.
 * TextDictionary tables saved to a file load back.
 */
using System.Globalization;
using System.IO;
using PritaNor.Blaise.Text;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part128_TextTests
    {
        [Fact]
        public void LooksUpTextsByKeyAndLanguage()
        {
            Assert.Equal("Create user", SR.GetString("Action.user.createuser"));
            // An unknown key returns the key between markers, not null.
            Assert.Equal("?* NoSuchKey *?", SR.GetString("NoSuchKey"));
            Assert.Equal("[Create user]", SR.GetString("Action.user.createuser", "[{0}]"));

            var german = new TextDictionary();
            german.Add("Action.user.createuser", "Benutzer anlegen");
            german.Save(new CultureInfo("de"));
            try
            {
                Assert.True(TextService.Instance.SetLanguage(new CultureInfo("de-DE")));
                Assert.Equal("Benutzer anlegen", SR.GetString("Action.user.createuser"));
                Assert.Equal("Remove user", SR.GetString("Action.user.removeuser"));
                // GetLocalizedString searches only the active German table, so the fallback text
                // above came from the default table.
                Assert.Null(TextService.Instance.GetLocalizedString("Action.user.removeuser"));
            }
            finally
            {
                // TextService.Instance is shared, so the default language is set back even when an
                // assertion fails.
                TextService.Instance.SetLanguage(TextService.DefaultCulture);
            }
            Assert.Equal("Create user", SR.GetString("Action.user.createuser"));
        }

        [Fact]
        public void SavedTablesLoadBackWithKeysAndLineBreaks()
        {
            var texts = new TextDictionary();
            texts.Add("b", "second\\nline");
            texts.Add("a", "");
            string file = Path.GetTempFileName();
            texts.Save(file);

            var copy = new TextDictionary();
            Assert.True(copy.LoadFile(file));
            // The key saved with an empty value reads back as the key itself.
            Assert.Equal("a", copy["a"]);
            // The saved text holds an escaped line break. EncodeReturns turns it into a real one.
            Assert.Equal("second\nline", TextServiceAssembly.EncodeReturns(copy["b"]));
            // A missing file makes LoadFile return false instead of throwing.
            Assert.False(copy.LoadFile(file + ".missing"));
        }
    }
}
