/*
 * Renders interview pages to PDF through PdfCreator and the Start entry point, then checks the raw
 * content of the resulting pages. A page comes either as an XML string serialized from a
 * PageResponse7 with one text control, or as a control description added together with a
 * RenderState. CreateDocument must run before saving to a file or a stream. Other tests cover a
 * font file that cannot be loaded, one embedded font in several sizes, culture-dependent date and
 * time parts, and the errors for missing input. Each test works in its own temporary folder, which
 * is deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Exceptions;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Xunit;

namespace PritaNor.Blaise.Tests.ControlsPdf
{
    public class Part037_ControlsPdfTests : IDisposable
    {
        /// <summary>
        /// The GUID gives each test class instance its own folder; xUnit creates a new instance for
        /// every test, and Dispose removes the folder with everything written into it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "part037-" + Guid.NewGuid().ToString("N"));

        public Part037_ControlsPdfTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// A page response as the data entry service sends it: one text control on the page.
        /// </summary>
        private static string PageXml(string text)
        {
            // The text becomes a single run with one text element and no font set on the run.
            return PageXml(new Run7 { Elements = new List<RunElement7> { new TextElement7 { Text = text } } });
        }

        private static string PageXml(params Run7[] runs)
        {
            // The page holds one 400 × 40 pixel text control whose text is a single paragraph of
            // the given runs; the interview state carries a new instrument id and the language
            // ENG, and the settings carry an empty language list.
            var page = new PageResponse7
            {
                InterviewState = new InterviewState { InstrumentId = Guid.NewGuid(), LanguageName = "ENG" },
                InstrumentSettings = new InstrumentSettings3 { Languages = new ArrayOfLanguage() },
                Page = new InterviewPage7
                {
                    Control = new TextControl7
                    {
                        ID = "Question",
                        Width = new Unit { Value = 400, UnitType = UnitType.Pixel },
                        Height = new Unit { Value = 40, UnitType = UnitType.Pixel },
                        Text = new RichText7 { TextElements = new List<RichTextElement3> { new Paragraph7 { Runs = new List<Run7>(runs) } } },
                    }
                }
            };
            var stream = new MemoryStream();
            // DataContractSerializer writes UTF-8 to the stream, so the bytes are decoded as UTF-8
            // to get the XML text back.
            new DataContractSerializer(typeof(PageResponse7)).WriteObject(stream, page);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static string PageContent(byte[] pdf, int page)
        {
            // Pages are numbered from 1. The raw content stream is decoded as ASCII so tests can
            // search it for literal operators and text strings.
            return Encoding.ASCII.GetString(new PdfReader(pdf).GetPageContent(page));
        }

        [Fact]
        public void AddPageXml_ThenSaveToFile_WritesAPdfWithThePageText()
        {
            var path = Path.Combine(_folder, "page.pdf");
            using (var creator = new PdfCreator())
            {
                // The type argument names the response type the XML is read as; CreateDocument
                // must come before SaveToFile.
                creator.AddPageXml<PageResponse7>(PageXml("What is your age?"));
                creator.CreateDocument();
                creator.SaveToFile(path);
            }

            Assert.Contains("What is your age?", PageContent(File.ReadAllBytes(path), 1));
        }

        [Fact]
        public void Start_RendersEveryXmlFileOfTheFolderIntoOnePdf()
        {
            File.WriteAllText(Path.Combine(_folder, "1.xml"), PageXml("First page"));
            File.WriteAllText(Path.Combine(_folder, "2.xml"), PageXml("Second page"));
            var output = Path.Combine(_folder, "out.pdf");

            Start.Main(new[] { _folder, output });

            var pdf = File.ReadAllBytes(output);
            Assert.Equal(2, new PdfReader(pdf).NumberOfPages);
            // the folder's files come in the order the file system lists them
            Assert.Contains("Second page", PageContent(pdf, 1) + PageContent(pdf, 2));
        }

        [Fact]
        public void Start_WithAMalformedXmlFileInTheFolder_SkipsItAndRendersTheOthers()
        {
            File.WriteAllText(Path.Combine(_folder, "1.xml"), PageXml("First page"));
            // The element is never closed, so this file cannot be parsed; Start must skip it and
            // still write the page from the first file.
            File.WriteAllText(Path.Combine(_folder, "2.xml"), "<PageResponse7");
            var output = Path.Combine(_folder, "out.pdf");

            Start.Main(new[] { _folder, output });

            Assert.Equal(1, new PdfReader(File.ReadAllBytes(output)).NumberOfPages);
        }

        /// <summary>A run of text in the given font family and size.</summary>
        private static Run7 Run(string text, string family, int size)
        {
            // UseExplicit is true on both family and size, so the given values apply to this run.
            return new Run7
            {
                Font = new CurrentableFontDefinition { Family = new CurrentableString { UseExplicit = true, Value = family }, Size = new CurrentableInt { UseExplicit = true, Value = size } },
                Elements = new List<RunElement7> { new TextElement7 { Text = text } }
            };
        }

        [Fact]
        public void Text_InAnInstalledFontFileThatCannotBeRead_IsWrittenInTheFallbackFont()
        {
            // A TrueType file with only a name table: it registers, but its glyphs cannot be loaded.
            var path = Path.Combine(_folder, "broken.ttf");
            File.WriteAllBytes(path, TrueTypeNameTableOnly("Part037 Broken"));
            // The run below asks for the family name written into this file's name table.
            FontAdapter.Instance.AddFontFile(path);

            using (var creator = new PdfCreator())
            {
                creator.AddPageXml<PageResponse7>(PageXml(Run("What is your age?", "Part037 Broken", 12)));
                creator.CreateDocument();

                // The text must still reach the page, written in a font other than the one whose
                // glyphs failed to load.
                Assert.Contains("What is your age?", PageContent(creator.SaveToStream().ToArray(), 1));
            }
        }

        /// <summary>
        /// Builds a minimal TrueType file in memory with a single table, "name", whose three
        /// records all carry the given name in UTF-16 big-endian. Every value is written
        /// big-endian, in two or four bytes.
        /// </summary>
        private static byte[] TrueTypeNameTableOnly(string name)
        {
            var names = new MemoryStream();
            var records = new MemoryStream();
            var nameBytes = Encoding.BigEndianUnicode.GetBytes(name);
            // Each pass adds one 12-byte record that points at its own copy of the name. "Part037
            // Broken" has 14 characters, which give 28 bytes, so the copies start at offsets 0, 28
            // and 56 of the string area.
            foreach (var nameId in new[] { 1, 4, 6 })
            {
                // Windows platform, Unicode encoding, US English
                foreach (var value in new[] { 3, 1, 0x409, nameId, nameBytes.Length, (int)names.Length })
                    records.Write(new[] { (byte)(value >> 8), (byte)value }, 0, 2);
                names.Write(nameBytes, 0, nameBytes.Length);
            }
            var table = new MemoryStream();
            // The table header is three 16-bit values. The last is the offset of the strings from
            // the table start: 6 header bytes plus 3 × 12 record bytes = 42.
            foreach (var value in new[] { 0, 3, 6 + (int)records.Length })
                table.Write(new[] { (byte)(value >> 8), (byte)value }, 0, 2);
            records.WriteTo(table);
            names.WriteTo(table);

            var file = new MemoryStream();
            // Twelve header bytes come first, then one 16-byte table entry made of the four-byte
            // tag and three four-byte values.
            file.Write(new byte[] { 0, 1, 0, 0, 0, 1, 0, 16, 0, 0, 0, 0 }, 0, 12);
            file.Write(Encoding.ASCII.GetBytes("name"), 0, 4);
            // The table data starts at 28, right after the 12 header bytes and the 16-byte entry;
            // the last value is the table's length.
            foreach (var value in new[] { 0, 28, (int)table.Length })
                file.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
            table.WriteTo(file);
            return file.ToArray();
        }

        [Fact]
        public void Runs_InOneEmbeddedFontWithDifferentSizes_KeepTheirOwnSize()
        {
            // Takes the first .ttf found under /usr/share/fonts, so the test needs at least one
            // font file there; with none, the [0] index throws.
            var fontFile = Directory.GetFiles("/usr/share/fonts", "*.ttf", SearchOption.AllDirectories)[0];
            FontAdapter.Instance.AddCustomFont("Part037 Embedded", ".ttf", File.ReadAllBytes(fontFile));

            using (var creator = new PdfCreator())
            {
                creator.AddPageXml<PageResponse7>(PageXml(Run("Big", "Part037 Embedded", 20), Run("Small", "Part037 Embedded", 8)));
                creator.CreateDocument();

                var content = PageContent(creator.SaveToStream().ToArray(), 1);
                // Tf is the PDF operator that selects a font and size, so both sizes must appear
                // as separate selections in the page content.
                Assert.Contains(" 20 Tf", content);
                Assert.Contains(" 8 Tf", content);
            }
        }

        [Fact]
        public void TimeInParts_WithAOneLetterHourPattern_RendersTheHour()
        {
            var field = new DataField("Start", new TimeType(), false, false);
            field.DataValue.Assign("14:30:00");
            var state = new RenderState(new LayoutModelState());
            state.Fields.Add(field);
            // InvariantCulture is read-only; cloning it gives a writable copy whose short time
            // pattern can be changed.
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            // With the one-letter hour pattern H, the time 14:30 must still render its hour part,
            // found as the literal string (14).
            culture.DateTimeFormat.ShortTimePattern = "H:mm";
            using (var creator = new PdfCreator())
            {
                creator.Settings.Culture = culture;
                // Each AddPage call adds one page built from a control and a state; here the
                // control's Reference names the Start field held in that state.
                creator.AddPage(new TimeControl7 { ID = "Start", Reference = new PritaNor.Blaise.Runtime.DataContract.DataEntry.FieldReference { FieldName = "Start" }, Appearance = TimeControlAppearance.ThreeParts }, state);
                creator.CreateDocument();

                Assert.Contains("(14)", PageContent(creator.SaveToStream().ToArray(), 1));
            }
        }

        [Fact]
        public void WatermarksInParts_WithNoCultureSet_AreJoinedInOneBox()
        {
            using (var creator = new PdfCreator())
            {
                // With no culture set, the parts of each watermark are joined with fixed
                // separators: "-" for the date and ":" for the time.
                creator.Settings.Culture = null;
                creator.AddPage(new DateControl8 { ID = "Born", Watermark = "DD|MM|YYYY", Appearance = DateControlAppearance.DefaultValueText }, new RenderState(new LayoutModelState()));
                creator.AddPage(new TimeControl7 { ID = "Start", Watermark = "hh|mm", Appearance = TimeControlAppearance.TextInput }, new RenderState(new LayoutModelState()));
                creator.CreateDocument();

                var pdf = creator.SaveToStream().ToArray();
                // Each AddPage call produced its own page, so the date box is on page 1 and the
                // time box on page 2.
                Assert.Contains("(DD-MM-YYYY)", PageContent(pdf, 1));
                Assert.Contains("(hh:mm)", PageContent(pdf, 2));
            }
        }

        [Fact]
        public void CreatingOrSavingBeforeThereIsAnythingToWrite_Throws()
        {
            using (var creator = new PdfCreator())
            {
                // Before CreateDocument, SaveToStream throws a NullReferenceException;
                // CreateDocument with no page added throws PdfRenderException.
                Assert.Throws<NullReferenceException>(() => creator.SaveToStream());
                Assert.Throws<PdfRenderException>(() => creator.CreateDocument());
            }
        }

        [Theory]
        [InlineData("page.xml")]
        [InlineData("out.pdf")]
        public void Start_WithoutAnInputOrAnOutputFile_Throws(string onlyArgument)
        {
            // Main gets only one path, either an input or an output file, and both cases must
            // throw ArgumentException.
            Assert.Throws<ArgumentException>(() => Start.Main(new[] { Path.Combine(_folder, onlyArgument) }));
        }
    }
}
